/*
 * Shows the assault button only on climax days and opens the assault screen on click. Update
 * recomputes whether it can be clicked each frame, preloads the screen once, and polls the climax
 * notes for a new-message icon.
 */
using UnityEngine;
using UnityEngine.UI;

public class AssaultButton : NoFocusButton {

    [SerializeField]
    GameObject NewMessageIcon;
    bool preloaded;
    float timeSinceLastUpdate;

    protected override void Awake()
    {
        base.Awake();
        // Starts disabled so nothing can be clicked before the first Update decides.
        Button.interactable = false;
    }

    protected override void OnClick()
    {
        if (BaseWindowSingleton<AssaultScreen>.Instance.IsOpen)
            return;
        
        BaseWindowSingleton<AssaultScreen>.Instance.Open();
    }

    void Start()
    {
        if(!GameManager.State.Climax.IsInClimaxDays)
        {
            gameObject.SetActive(false);
        }
    }

    void Update()
    {
        Button.interactable = GameManager.DayStarted && (!GameManager.State.ShiftFinished || GameManager.State.Climax.IsFinalDay);

        // Preloads at most once, on the first frame the button is usable.
        if(Button.interactable && !preloaded)
        {
            BaseWindowSingleton<AssaultScreen>.PreloadWindow();
            preloaded = true;
        }

        if (Button.interactable)
            UpdateNewMessageIcon();
    }

    void UpdateNewMessageIcon()
    {
        timeSinceLastUpdate += Time.deltaTime;
        // Throttles the notes scan to once per half second; at 60 frames per second that is about
        // every 30 frames.
        if (timeSinceLastUpdate < 0.5f)
            return;

        timeSinceLastUpdate = 0;
        NewMessageIcon.SetActive(HasNewNotes());
    }

    bool HasNewNotes()
    {
        for (int i = 0; i < GameManager.State.Climax.Notes.Count; i++)
        {
            if (GameManager.State.Climax.Notes[i].IsNew)
                return true;
        }

        return false;
    }
}
