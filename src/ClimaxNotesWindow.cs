/*
 * Overlay window that pages through the climax notes in the game state, one note at a time, over a
 * blurred screen. Show finds the given note's index, fills the fields and enables the previous and
 * next buttons by position. Paging plays a slide-out animation, then after half a second loads the
 * neighbouring note and plays the matching slide-in. A timer that is reset on each change blocks
 * further paging for 0.5 seconds. The show callback receives the index of every note that is
 * displayed.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ClimaxNotesWindow : BaseWindowSingleton<ClimaxNotesWindow>, IOverlayWindow
{
    [SerializeField]
    Image Portrait;
    [SerializeField]
    TextMeshProUGUI Name;
    [SerializeField]
    TextMeshProUGUI Description;
    [SerializeField]
    TextMeshProUGUI Info;
    [SerializeField]
    Button PreviousButton;
    [SerializeField]
    Button NextButton;
    [SerializeField]
    Animator WindowAnimator;

    static int GoToLeftHash = Animator.StringToHash("GoToLeft");
    static int GoToRightHash = Animator.StringToHash("GoToRight");
    static int ComeFromRightHash = Animator.StringToHash("ComeFromRight");
    static int ComeFromLeftHash = Animator.StringToHash("ComeFromLeft");

    public ScreenBlurEffect ScreenBlurEffect { get; set; }

    Action<int> showCallback;
    float timeSinceLastChange;
    int currentIndex;

    public void Show(ClimaxNote note, Action<int> showCallback)
    {
        this.showCallback = showCallback;

        ScreenBlurEffect.IsBlurred = true;

        // The index must be found before Initialize, which passes currentIndex to the callback. If
        // the note is not in the list, currentIndex keeps its previous value.
        UpdateIndex(note);
        Initialize(note);
        UpdateButtons();

        Open();
    }

    public void ShowNext()
    {
        // The timer is reset both here and in Initialize. A new change is therefore allowed only
        // 0.5 s after the next note has loaded, about one second after this press.
        if (timeSinceLastChange < 0.5f)
            return;

        timeSinceLastChange = 0.0f;
        WindowAnimator.SetTrigger(GoToLeftHash);

        // The method is invoked by name. The content swap is delayed 0.5 s so it follows the
        // slide-out trigger.
        Invoke("ShowNextItem", 0.5f);
    }

    public void ShowPrevious()
    {
        if (timeSinceLastChange < 0.5f)
            return;

        timeSinceLastChange = 0.0f;

        WindowAnimator.SetTrigger(GoToRightHash);
        Invoke("ShowPreviousItem", 0.5f);
    }

    public override void Close()
    {
        base.Close();
        // The blur that Show turned on is turned off after the base close.
        ScreenBlurEffect.IsBlurred = false;
    }

    protected override void Update()
    {
        base.Update();
        timeSinceLastChange += Time.deltaTime;
    }

    void Initialize(ClimaxNote note)
    {
        timeSinceLastChange = 0.0f;

        Portrait.sprite = note.Portrait;
        Name.text = note.Name;
        Description.text = note.Description;
        Info.text = note.Info;

        // showCallback is called without a null check, so Show must receive one. It fires for the
        // first note and for every page change.
        showCallback(currentIndex);
    }

    void ShowNextItem()
    {
        // No bounds check is made here; staying in range relies on UpdateButtons disabling Next on
        // the last note.
        currentIndex++;
        var note = GameManager.State.Climax.Notes[currentIndex];
        Initialize(note);
        WindowAnimator.SetTrigger(ComeFromRightHash);
        UpdateButtons();
    }

    void ShowPreviousItem()
    {
        // Staying in range relies on Previous being disabled at index 0.
        currentIndex--;
        var note = GameManager.State.Climax.Notes[currentIndex];
        Initialize(note);
        WindowAnimator.SetTrigger(ComeFromLeftHash);
        UpdateButtons();
    }

    void UpdateIndex(ClimaxNote note)
    {
        for (int i = 0; i < GameManager.State.Climax.Notes.Count; i++)
        {
            if (GameManager.State.Climax.Notes[i] == note)
            {
                currentIndex = i;
                break;
            }
        }
    }

    void UpdateButtons()
    {
        PreviousButton.interactable = currentIndex > 0;
        // Example: with 3 notes, index 0 enables only Next, index 2 enables only Previous, and
        // index 1 enables both.
        NextButton.interactable = currentIndex < GameManager.State.Climax.Notes.Count - 1;
    }
}
