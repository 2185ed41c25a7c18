/*
 * Drives a riot special event: a five-unit countdown that opens a dispatch window at zero, a
 * choice to refuse or send officers, and a text quest on arrival. The outcome goes to the
 * doneCallback once: false on refusal or disobeying, true on obeying. Obeying may schedule a
 * prosecutor's hearing message. Disobeying schedules a message that shows the mayor's
 * disappointment and changes City Hall loyalty. Sending officers picks an officer to blame and,
 * before the second blackout ends, opens the totem shop.
 */
using System;
using System.Xml.Serialization;
using UnityEngine;

public class Riot : Assignment
{
  private SpecialEventData data;
  /// <summary>
  /// Set to null right after each call, which also stops OnUpdate from reopening the dispatch
  /// window.
  /// </summary>
  private Action<bool> doneCallback;
  private bool obeyedTextQuest;
  private float remainingTime;
  private bool openedDispatch;
  private RiotDispatchWindow dispatch;

  public Riot(SpecialEventData data, SpecialEvent specialEvent, Action<bool> doneCallback)
  {
    this.doneCallback = doneCallback;
    this.data = data;
    SpecialEvent = specialEvent;
    // Counts down in OnUpdate; IsCritical turns true once it is at 1 or less.
    remainingTime = 5f;

    Location = new Location(LocationDatabase.Instance[data.LocationId]);
  }

  public override string Title
  {
    get { return SpecialEvent.Title; }
  }

  public override string Description
  {
    get { return TextDatabase.GetLocalizedText(data.Id + "_CIP"); }
  }

  public override Sprite Image
  {
    get { return SpecialEventDatabase.GetMainImage(data.Id); }
  }

  public override bool IsCritical
  {
    get { return remainingTime <= 1; }
  }

  public override bool TimedOut
  {
    // The riot counts as timed out once the dispatch window has been opened.
    get { return openedDispatch; }
  }

  public override bool CanDieOnTheRoad
  {
    get { return false; }
  }

  [XmlIgnore]
  public Sprite TextQuestImage
  {
    get { return SpecialEventDatabase.GetTextQuestImage(data.Id); }
  }

  public int NumNeededCops
  {
    get { return data.MaxCops; }
  }

  public bool ShouldSendSwat
  {
    get { return data.Swat; }
  }

  public bool ShouldSendPaddyWagon
  {
    get { return data.PaddyWagon; }
  }

  [XmlIgnore]
  public SpecialEvent SpecialEvent { get; internal set; }

  public string QuestText
  {
    get { return TextDatabase.GetLocalizedText(data.Id + "_QUEST"); }
  }

  public override void RefuseToSendOfficers()
  {
    // Refusing applies the City Hall loyalty change from the data at once, then reports false.
    GameManager.State.CityHall.Loyalty += data.CiPDenyCHL;

    doneCallback(false);
    doneCallback = null;

    ShowDissapointmentMessage();
  }

  protected override void OnOfficersSent()
  {
    var sortedEmployees = GetSortedEmployeeList(true);
    // The officer to blame is the last entry of the sorted employee list.
    SpecialEvent.SetOfficerToBlame(sortedEmployees[sortedEmployees.Count - 1]);

    if (GameManager.State.Day < GameParametersDatabase.Instance.SecondBlackoutEndDay)
    {
      BaseWindowSingleton<TotemShopWindow>.Instance.Show(SpecialEvent);
    }
  }

  protected override void OnOfficersArrived()
  {
    BaseWindowSingleton<RiotTextQuestWindow>.Instance.Show(this,
        index =>
        {
          // Answer 0 is obeying City Hall; any other index counts as disobeying.
          if (index == 0)
          {
            obeyedTextQuest = true;
            GameManager.State.Newspapers.OnSpecialEventAction(data.Id, EventActions.ObeyedCityHall);
            doneCallback(true);
            doneCallback = null;
            MyAnalytics.CustomEvent("SpecialEventObeyedCH_" + data.Id);
          }
          else
          {
            obeyedTextQuest = false;
            doneCallback(false);
            doneCallback = null;
            MyAnalytics.CustomEvent("SpecialEventDisobeyedCH_" + data.Id);
          }

          if (obeyedTextQuest)
          {
            if (SpecialEvent.HasHearing)
            {
              string from = TextDatabase.GetLocalizedText("ProsecutorOffice");
              // The hearing message is built only when the scheduled message's action runs.
              MessageList.Instance.ScheduleNewMessage(SpecialEvent.Title, from, 
                () => ShowHearingMessage(), null, 13);
            }
          }
          else
          {
            string from = TextDatabase.GetLocalizedText("SpecialEventDisobeyFrom");
            MessageList.Instance.ScheduleNewMessage(SpecialEvent.Title, from,
              () =>
              {
                ShowDissapointmentMessage();
                // The loyalty change for disobeying is applied inside the scheduled action, not
                // when the answer is chosen.
                GameManager.State.CityHall.Loyalty += data.QuestDisobeyCHL;
              }, null, 13);
          }

          // The call finishes after either answer.
          FinishCall(true, false);
        });
  }

  public string GetAnswerText(int index)
  {
    // Answer keys are one-based: index 0 reads "<Id>_OPTION1".
    return TextDatabase.GetLocalizedText(data.Id + "_OPTION" + (index + 1));
  }
  
  protected override void OnUpdate(float deltaTime)
  {
    remainingTime -= deltaTime;
    if (remainingTime < 0)
    {
      remainingTime = 0;
      // Opened when the countdown ends, and again on a map loaded back (from the music room) while the riot still waits for
      // its answer.
      if (dispatch == null && doneCallback != null && !OfficersSent)
      {
        openedDispatch = true;
        dispatch = DispatchWindowSingletone<RiotDispatchWindow>.Instance;
        dispatch.Show(this);
      }
    }
  }

  private void ShowDissapointmentMessage()
  {
    BaseWindowSingleton<GenericMessageWindow>.Instance.Show
        (SpecialEvent.Title, TextDatabase.GetLocalizedText("SpecialEventDisobeyFrom"), TextDatabase.GetLocalizedText("SpecialEventDisobeyMessage"), 
            "Messages/SpecialEvents/MayorDisappointed",
            "Sounds/Phone Ring", false);
  }

  private void ShowHearingMessage()
  {
    string message = TextDatabase.GetLocalizedText(data.Id + "_HEARING");
    message += "\n\n<b>" + string.Format(TextDatabase.GetLocalizedText("SpecialEventHearingDate"), SpecialEvent.HearingDate.ToString("MMM d")) + "</b>";

    string from = TextDatabase.GetLocalizedText("ProsecutorOffice");

    // The window's action schedules the hearing, and the returned message id is stored on the
    // special event for the backlog.
    int msgId = BaseWindowSingleton<GenericMessageWindow>.Instance.Show(SpecialEvent.Title, from, message,
            "Messages/SpecialEvents/HearingMessage",
            "Sounds/Court Order", true, () => GameManager.State.SpecialEvents.ScheduleHearing());

    SpecialEvent.SetBacklogMessageId(msgId);
  }
}
