/*
 * Opens the music room behind a fade. The button is clickable only after the day has started,
 * before the shift finishes, and from day 3 on.
 */
using TMPro;
using UnityEngine;

public class MusicRoomButton : NoFocusButton
{
    [SerializeField]
    private TextMeshProUGUI Text;

    protected override void OnClick()
    {
        if (MusicRoom.Instance == null)
        {
            return;
        }

        ScreenFade.FadeOut(() =>
        {
            ScreenFade.FadeIn();
            MusicRoom.Instance.Open();
        });
    }

    protected override void Awake()
    {
        base.Awake();
        // Starts disabled; Update sets the real state from the next frame.
        Button.interactable = false;
    } 

    private void Update()
    {
        Button.interactable = GameManager.DayStarted && !GameManager.State.ShiftFinished && !(GameManager.State.Day < 3);
    }
}
