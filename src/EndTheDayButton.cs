/*
 * Ends the shift with a button that stays disabled until a once-per-second check finds the shift
 * finished, no pending calls and not the final day. A click is refused while messages are unread.
 * On set days it schedules the serial killer press conference or shows a longer-days notice, whose
 * confirmation continues the load. The next scene is mafia wars, poker or the default ShiftEnd,
 * and GameManager.EndTheDay runs through the base class's pre-load hook.
 */
using UnityEngine;

public class EndTheDayButton : LoadLevelButton
{
    [SerializeField]
    string MafiaWarsLevelName = "MafiaWars";
    /// <summary>
    /// Seconds accumulated since the last readiness check.
    /// </summary>
    float shiftEndTime;

    /// <summary>
    /// The finished day is saved as the shift's end loads.
    /// </summary>
    public EndTheDayButton()
    {
        LevelName = "ShiftEnd";
        SaveGame = true;
    }

    protected override void JustBeforeLoadLevel()
    {
        GameManager.EndTheDay();
    }
    
	protected override void Awake()
    {
        base.Awake();
        // Starts disabled; Update enables it once the conditions hold.
        Button.interactable = false;
    }

    protected override void Update()
    {
        base.Update();
        shiftEndTime += Time.deltaTime;
        if (shiftEndTime < 1f)
        {
            return;
        }
        // This class never sets interactable back to false, so once enabled the button stays
        // enabled.
        shiftEndTime = 0f;
        if (GameManager.State.ShiftFinished && !DayManager.Instance.HasPendingCalls
            && !GameManager.State.Climax.IsFinalDay)
        {
            Button.interactable = true;
        }
    }
    
    protected override void OnClick()
    {
        if (MessageList.Instance.NumUnreadMessages > 0)
        {
            MessageList.Instance.ShowNotification();
            return;
        }

        if (GameManager.State.Day == GameParametersDatabase.Instance.SerialKillerDeadline)
        {
            GameManager.State.SerialKiller.ScheduleEndPressConference();
        }

        var day = GameManager.State.Day;
        // For example, with FullDayStartingDay = 10 the notice appears when ending day 9, and
        // loading waits for its confirmation.
        if (day == GameParametersDatabase.Instance.FullDayStartingDay - 1)
        {
            var title = TextDatabase.GetLocalizedText("LongerDaysTitle");
            var text = TextDatabase.GetLocalizedText("LongerDaysMessage");
            BaseWindowSingleton<GenericMessageWindow>.Instance.Show(title, message: text,
                image:"Messages/PileOfWork", isYesNo:false,
                yesCallback: () => LoadNextLevel());
        }
        else
        {
            LoadNextLevel();
        }
    }

    void LoadNextLevel()
    {
        // Mafia wars take precedence over poker night, and both take precedence over the default
        // level.
        if (GameManager.State.Mafia.Wars.WarsOngoing)
        {
            OnClick(MafiaWarsLevelName);
            return;
        }
        // On an accepted poker night the evening is spent at the table; the poker scene goes on to
        // the next day.
        if (GameManager.State.LabourUnion.IsPokerNight)
        {
            OnClick("Poker");
            return;
        }
        base.OnClick();
    }
}
