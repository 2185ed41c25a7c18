/*
 * A special event whose texts come from localized keys built from its Id and whose hearing and
 * totem values come from SpecialEventData. Initialize, or OnDeserialization by Id, links the data
 * and builds the hearing questions. The officer to blame is stored as an Id and resolved lazily.
 * Threatening the prosecutor rebuilds the questions without the key ones, and the backlog message
 * is set in progress, then crossed out as a success.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

[Serializable]
public class SpecialEvent
{
    private Employee officerToBlame;

    private SpecialEventData data;

    public SpecialEvent()
    {
    }

    public string Id { get; set; }

    public string Title
    {
        get
        {
            return TextDatabase.GetLocalizedText(Id + "_TITLE");
        }
    }

    public string OrderText
    {
        get
        {
            return TextDatabase.GetLocalizedText(Id + "_ORDER");
        }
    }
    
    public int HearingDay
    {
        get
        {
            return data.HearingDay;
        }
    }

    public bool HasHearing { get; set; }

    /// <summary>
    /// Hearing day 1 is StartingDate itself, so hearing day 5 falls four days later.
    /// </summary>
    public DateTime HearingDate { get { return GameParametersDatabase.Instance.StartingDate.AddDays(data.HearingDay - 1); } }

    /// <summary>
    /// Zero on the hearing day and negative after it.
    /// </summary>
    public int DaysToHearing { get { return data.HearingDay - GameManager.State.Day; } }
    
    public TotemTypes BoughtTotem { get; set; }

    public bool ProsecutorIsThreatened { get; set; }

    public string AdvisorMessage
    {
        get
        {
            return TextDatabase.GetLocalizedText(Id + "_ADVISER");
        }
    }
    
    public TotemIcons BlameOfficerIcon
    {
        get
        {
            return data.TotemOfficerIcon;
        }
    }

    public string BlameOfficerDescription
    {
        get
        {
            return TextDatabase.GetLocalizedText(Id + "_TOTEM_OFFICER");
        }
    }

    public int BlameOfficerPrice
    {
        get
        {
            return data.TotemOfficerPrice;
        }
    }

    public TotemIcons BlameMafiaIcon
    {
        get
        {
            return data.TotemMafiaIcon;
        }
    }

    public string BlameMafiaDescription
    {
        get
        {
            return TextDatabase.GetLocalizedText(Id + "_TOTEM_MAFIA");
        }
    }

    public int BlameMafiaPrice
    {
        get
        {
            return data.TotemMafiaPrice;
        }
    }

    [XmlIgnore]
    public Employee OfficerToBlame
    {
        get
        {
            if (officerToBlame == null)
            {
                // If no employee has that Id, a new Employee is initialized from the Id; either
                // way, the result is cached.
                officerToBlame = GameManager.State.Employees[OfficerToBlameId];
                if (officerToBlame == null)
                {
                    officerToBlame = new Employee();
                    officerToBlame.Initialize(OfficerToBlameId);
                }
            }

            return officerToBlame;
        }
    }

    public string OfficerToBlameId { get; set; }

    [XmlIgnore]
    public List<HearingQuestion> Questions { get; private set; }

    public int BacklogMessageId { get; set; }
    
    public void Initialize(SpecialEventData data)
    {
        this.data = data;
        this.Id = data.Id;
        InitializeQuestiosn();
    }
    
    public void SetOfficerToBlame(Employee officer)
    {
        this.OfficerToBlameId = officer.Id;
        // Setting both means the getter needs no lookup.
        this.officerToBlame = officer;
    }
    
    public void OnDeserialization()
    {
        // The data is private and restored here; the rebuilt questions follow the stored
        // ProsecutorIsThreatened flag.
        Initialize(SpecialEventDatabase.Instance[Id]);
    }
    
    public void ThreatenProsecutor()
    {
        ProsecutorIsThreatened = true;
        InitializeQuestiosn();
    }
    
    public void SetBacklogMessageId(int backlogId)
    {
        BacklogMessageId = backlogId;
        GameManager.State.Backlog.SetMessageProgress(BacklogMessageId, BacklogItemProgress.InProgress);
    }
    
    public void CrossOutBacklogMessage()
    {
        GameManager.State.Backlog.SetMessageProgress(BacklogMessageId, BacklogItemProgress.Success);
    }

    private void InitializeQuestiosn()
    {
        List<HearingData> data = HearingDatabase.Instance.GetHearings(Id);
        
        // With no hearings, Questions is not reassigned and keeps its earlier value.
        HasHearing = data.Count > 0;

        if (HasHearing)
        {
            Questions = new List<HearingQuestion>();

            foreach (HearingData h in data)
            {
                HearingQuestion hq = new HearingQuestion(h);

                // Key questions are left out once the prosecutor is threatened.
                if (hq.IsKey && ProsecutorIsThreatened)
                {
                    continue;
                }
                else
                {
                    Questions.Add(hq);
                }
            }
        }
    }
}
