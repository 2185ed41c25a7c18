/*
 * A timed assault mission built from climax data. Initialize copies the id, location, start time
 * and duration, and a zero duration marks the mission as having no deadline. A mission without a
 * deadline shows no remaining time and is never critical, while one with a deadline keeps the base
 * timer behaviour. When officers arrive, the mission unlocks a climax note with its own id and
 * then finishes the call.
 */
using UnityEngine;

public class ClimaxAssignment : TimedAssignment
{
    private ClimaxData data;

    public override string Title
    {
        get { return TextDatabase.GetLocalizedText("Assault"); }
    }

    public override string Description
    {
        get { return TextDatabase.GetLocalizedText(Id + "_DESC"); }
    }

    public string Name
    {
        get { return TextDatabase.GetLocalizedText(Id + "_NAME"); }
    }

    public Sprite Portrait
    {
        get { return ClimaxDatabase.GetPortrait(Id); }
    }

    public int NumDetectives
    {
        get { return data.NumDetectives; }
    }

    public override Color Color
    {
        get { return GameParametersDatabase.Instance.ClimaxColor; }
    }

    public override Color TextColor
    {
        get { return Color.white; }
    }

    public override string RemainingTimeText
    {
        get 
        {
            return HasNoDeadline ? string.Empty : base.RemainingTimeText;
        } 
    }

    public override bool IsCritical
    {
        get { return HasNoDeadline ? false : base.IsCritical; }
    }

    public override bool TimedOut
    {
        // Missions without a deadline end with the shift; others time out at their deadline.
        get { return HasNoDeadline ? GameManager.State.ShiftFinished : base.TimedOut; }
    }

    public bool HasNoDeadline { get; private set; }

    public void Initialize(ClimaxData data)
    {
        this.data = data;

        Id = data.Id;
        // A zero duration is the only input that produces a mission without a deadline, and
        // RemainingTime is still set to that zero just below.
        HasNoDeadline = data.Duration == 0;
        Location = new Location(LocationDatabase.Instance[data.LocationId]);
        RemainingTime = data.Duration;
        Time = GameUtilities.DataTimeToGameTime(data.Time);
    }

    protected override void OnOfficersArrived()
    {
        // The note takes the mission id, so it reads the same _NAME and _DESC text keys and the
        // same portrait as this mission.
        GameManager.State.Climax.UnlockNote(data.Id);
        FinishCall(true, false);
    }
}
