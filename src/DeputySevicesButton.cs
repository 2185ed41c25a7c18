/*
 * Keeps the deputy services button enabled only while a day is running, the shift is not finished,
 * and the day lies between the deputy introduction day and the day before the second blackout
 * ends. A click opens the window.
 */
using UnityEngine;

public class DeputySevicesButton : NoFocusButton
{

    /// <summary>
    /// Makes sure the window is preloaded only once, the first time the button becomes usable.
    /// </summary>
    bool preloaded;

    protected override void Awake()
    {
        base.Awake();
        // Starts disabled so it cannot be clicked before the first Update.
        this.Button.interactable = false;
    }

    protected override void OnClick()
    {
        DeputyServicesWindow.Instance.Open();
    }

    private void Update()
    {
        this.Button.interactable = (GameManager.DayStarted && !GameManager.State.ShiftFinished && GameManager.State.Day >= GameParametersDatabase.Instance.DeputyIntroductionDay && GameManager.State.Day < GameParametersDatabase.Instance.SecondBlackoutEndDay);

        if (this.Button.interactable && !preloaded)
        {
            DeputyServicesWindow.PreloadWindow();
            preloaded = true;
        }
    }
}
