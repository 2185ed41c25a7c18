using System.Collections.Generic;
using System.Xml.Serialization;

[System.Serializable]
public class PressConference
{
    #region Constructor

    public PressConference()
    {
        Questions = new List<ConferenceQuestion>();
        ScheduledPressIds = new List<string>();
    }
    #endregion

    #region Public Properties

    /// <summary>
    /// Gets a value indicating whether this instance has press conference.
    /// </summary>
    /// <value><c>true</c> if this instance has press conference; otherwise, <c>false</c>.</value>
    public bool HasPressConference
    {
        get
        {
            // A conference exists for the day only when at least one question was gathered.
            return Questions.Count > 0;
        }
    }

    /// <summary>
    /// Gets the questions.
    /// </summary>
    /// <value>The questions.</value>
    [XmlIgnore]
    public List<ConferenceQuestion> Questions { get; private set; }

    /// <summary>
    /// Gets the duration.
    /// </summary>
    /// <value>The duration.</value>
    public PressConferenceDurations Duration { get; set; }

    /// <summary>
    /// Gets the scheduled press identifiers.
    /// </summary>
    /// <value>The scheduled press identifiers.</value>
    public List<string> ScheduledPressIds { get; set; }

    #endregion

    #region Public Methods

    /// <summary>
    /// Initializes the new day.
    /// </summary>
    public void InitializeNewDay()
    {
        Questions.Clear();
        // Defaults to three hours; any single whole-day item makes the entire day whole-day.
        Duration = PressConferenceDurations.ThreeHours;

        foreach (var press in PressConferenceDatabase.Instance.Items)
        {
            // Includes items fixed to today and items scheduled by id; an empty id never matches a
            // schedule.
            if(press.Day == GameManager.State.Day || (!string.IsNullOrEmpty(press.PressId) && ScheduledPressIds.Contains(press.PressId)))
            {
                Questions.Add(new ConferenceQuestion(press));

                if (press.Duration == PressConferenceDurations.WholeDay)
                {
                    Duration = PressConferenceDurations.WholeDay;
                }
            }
        }

        // Scheduled ids are consumed once, so a scheduled conference appears only on the next new
        // day.
        ScheduledPressIds.Clear();
    }

    /// <summary>
    /// Schedules the with press key.
    /// </summary>
    /// <param name="pressId">Key.</param>
    public void SchedulePressConference(string pressId)
    {
        ScheduledPressIds.Add(pressId);
    }

    #endregion
}
