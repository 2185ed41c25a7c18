/*
 * Models one side mission offered through a message, whose localized texts are looked up from Id
 * and whose InYourFaceData is reattached by Id in OnDeserialization. Show offers the mission
 * either as a choice or as a plain message, and acceptance runs Accept, which records the day,
 * charges the data's money and applies the effect for that Id. Each new day InitialzieNewDay may
 * have DoCops pick two cops into chosenCops, which ShowShiftMessage later reports and clears.
 * StartTheDay settles the outcome of the INFACE003 and INFACE004 missions.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class InYourFaceMission
{
   /// <summary>
   /// Cops picked by DoCops and held until ShowShiftMessage reports them; null means there is
   /// nothing to report.
   /// </summary>
   private List<Employee> chosenCops;

   public string Id { get; set; }

   /// <summary>
   /// Reattached from InYourFaceDatabase by Id in OnDeserialization; Show, Accept and GiveReward
   /// read Money and Reward from it.
   /// </summary>
   private InYourFaceData data;

   /// <summary>
   /// Text keys are the Id plus a suffix, e.g. Id INFACE001 reads INFACE001_TITLE.
   /// </summary>
   public string Title {
      get {
         return TextDatabase.GetLocalizedText(Id + "_TITLE");
      }
   }

   public string Sender {
      get {
         return TextDatabase.GetLocalizedText(Id + "_SENDER");
      }
   }

   public string Text {
      get {
         return TextDatabase.GetLocalizedText(Id + "_TEXT");
      }
   }

   public string Result {
      get {
         return TextDatabase.GetLocalizedText(Id + "_RESULT");
      }
   }

   public bool IsAccepted { get; set; }

   public int DayAccepted { get; set; }

   /// <summary>
   /// Derived from DayAccepted through GetShift, so it changes only when the accepted day does.
   /// </summary>
   public Shifts ShiftAccepted { get { return DayAccepted.GetShift(); } }

   public void Initialize(InYourFaceData data)
   {
      Id = data.Id;
      this.data = data;
   }

   public void OnDeserialization()
   {
      data = InYourFaceDatabase.Instance[Id];
   }

   public void Show(Action acceptCallback)
   {
      // With an option the player may decline, and only a positive answer accepts; without one,
      // the mission is accepted when the window's callback runs.
      if (data.HasOption)
      {
         // data.Money is only displayed here; it is spent in Accept.
         ConfirmationWithImageWindow.Instance.Show(Title, Sender, Text, InYourFaceDatabase.GetImagePath(Id), data.Money, accepted =>
         {
            if (accepted)
            {
               Accept();
               acceptCallback();
            }
         });
      }
      else
      {
         // The returned id is kept so the backlog entry can later be marked in progress, success
         // or fail.
         BacklogMessageId = GenericMessageWindow.Instance.Show(Title, Sender, Text, InYourFaceDatabase.GetImagePath(Id), string.Empty, true, () =>
         {
            GameManager.State.Backlog.SetMessageProgress(BacklogMessageId, BacklogItemProgress.InProgress);
            Accept();
            acceptCallback();
         });
      }
   }

   public int BacklogMessageId { get; set; }

   public bool IsDone { get; set; }

   public List<string> CopIds { get; set; }

   public int MessageDay { get; set; }

   public List<string> ChosenCopIds { get; set; }

   /// <summary>
   /// While CopIds holds ids (set by Accept for INFACE001 and INFACE002), it keeps only cops who
   /// are alive, not fired and not under investigation, and calls DoCops. Once DoCops has stored
   /// ChosenCopIds, those cops are sent home whenever they work, until the five-day window after
   /// MessageDay ends the mission.
   /// </summary>
   public void InitialzieNewDay()
   {
      if (CopIds != null && CopIds.Count > 0)
      {
         var currentCops = new List<Employee>();
         foreach (var copId in CopIds)
         {
            var cop = GameManager.State.Employees[copId];
            if (!cop.IsDead && !cop.IsFired && !cop.IsUnderInvestigation)
            {
               currentCops.Add(cop);
            }
         }

         // On the accepted shift cops are always picked; on another shift only when fewer than two
         // of them are off duty and not working extra. Example: three cops, one free, gives
         // freeCops.Count 1, so DoCops runs.
         if (GameManager.State.Shift == ShiftAccepted)
         {
            DoCops(currentCops);
         }
         else
         {
            var freeCops = currentCops.FindAll(c => !c.IsWorkingToday && !c.WorksExtra);
            if (freeCops.Count < 2)
            {
               DoCops(currentCops);
            }
         }
      }
      else if (ChosenCopIds != null && ChosenCopIds.Count > 0)
      {
         // Example: MessageDay 10 keeps sending the chosen cops home while Day is 10 to 14; on day
         // 15 IsDone is set and the manager drops the mission.
         if (GameManager.State.Day < MessageDay + 5)
         {
            foreach (var copId in ChosenCopIds)
            {
               var cop = GameManager.State.Employees[copId];
               if (cop.IsWorkingToday)
               {
                  GameManager.State.Employees.SendHome(cop, false);
               }
            }
         }
         else
         {
            IsDone = true;
         }
      }
   }

   /// <summary>
   /// Formats Result with both surnames in bold and hands callback to the window, so the chain
   /// continues after it closes. Clearing chosenCops makes the report appear once, and MessageDay
   /// starts the five-day window. With nothing picked it only calls callback.
   /// </summary>
   public void ShowShiftMessage(Action callback)
   {
      if (chosenCops == null)
      {
         callback();
         return;
      }

      var message = string.Format(Result,
         "<b>" + chosenCops[0].Surname + "</b>",
         "<b>" + chosenCops[1].Surname + "</b>");
      AbsentEmployeeWindow.Instance.Show(chosenCops, message, callback);
      chosenCops = null;
      MessageDay = GameManager.State.Day;
   }

   public void StartTheDay()
   {
      // Succeeds when at least two men or at least two women died on the accepted day or the two
      // days after. Example: accepted on day 7, deaths on days 7 to 9 count, and from day 10 it
      // fails.
      if (Id == "INFACE003" && !IsDone)
      {
         var deadEmployees = GameManager.State.Employees.DeadEmployees.FindAll(c => c.DayDied >= DayAccepted && c.DayDied <= DayAccepted + 2);

         var deadMen = deadEmployees.FindAll(c => c.Gender == GenderTypes.Male);
         var deadWomen = deadEmployees.FindAll(c => c.Gender == GenderTypes.Female);

         if (deadMen.Count >= 2 || deadWomen.Count >= 2)
         {
            IsDone = true;
            // The reward is paid only when the player opens this message, through GiveReward.
            MessageList.Instance.AddNewMessage(Title, Sender, GiveReward);
            GameManager.State.Backlog.SetMessageProgress(BacklogMessageId, BacklogItemProgress.Success);
         }
         else if (GameManager.State.Day >= DayAccepted + 3)
         {
            GameManager.State.Backlog.SetMessageProgress(BacklogMessageId, BacklogItemProgress.Fail);
            IsDone = true;
         }
      }

      // Marked done at once; the bad-gasoline flag and its message follow at the scheduled time
      // that day. Its reward was already paid by Accept.
      if (Id == "INFACE004")
      {
         IsDone = true;
         DayManager.Instance.ScheduleAction(12f.DataTimeToGameTime(), () =>
         {
            GameManager.State.BadGasoline = true;
            GenericMessageWindow.Instance.Show(Title, string.Empty, Result, "Messages/Bad Gasoline", string.Empty, true);
         });
      }
   }

   /// <summary>
   /// Records the day that ShiftAccepted and the INFACE003 window measure from, and charges
   /// data.Money when positive. INFACE001 and INFACE002 snapshot the current shift for
   /// InitialzieNewDay, INFACE002 also sets team loyalty to its maximum, INFACE004 pays at once,
   /// and INFACE005 adds three cop slots and hires a set cop.
   /// </summary>
   private void Accept()
   {
      IsAccepted = true;
      DayAccepted = GameManager.State.Day;

      if (data.Money > 0)
      {
         GameManager.State.Jack.Spend(data.Money);
      }

      switch (Id)
      {
         case "INFACE001":
            GetCurrentShiftCops();
            break;

         case "INFACE002":
            GetCurrentShiftCops();
            GameManager.State.Employees.TeamLoyalty = GameParametersDatabase.Instance.MaxTL;
            break;

         case "INFACE003":
            break;

         case "INFACE004":
            GiveReward();
            break;

         case "INFACE005":
            GameManager.State.Employees.CopSlots += 3;
            GameManager.State.Employees.HireInstantly(GameParametersDatabase.Instance.InYourFaceCopId);
            break;
      }
   }

   private void GiveReward()
   {
      GameManager.State.Jack.Earn(data.Reward);
      var message = TextDatabase.GetLocalizedText("SideQuestMoneyMessage");
      MoneyRecievedWindow.Instance.Show(Title, Sender, message, InYourFaceDatabase.GetImagePath(Id), data.Reward,
         "Sounds/Illegal Money");
   }

   /// <summary>
   /// An empty shift yields an empty list, which InitialzieNewDay treats as no cops to pick from.
   /// </summary>
   private void GetCurrentShiftCops()
   {
      CopIds = new List<string>();
      foreach (var cop in GameManager.State.Employees.CurrentShift)
      {
         CopIds.Add(cop.Id);
      }
   }

   /// <summary>
   /// Clears CopIds first, so picking happens once even if it fails. Two random cops are topped up
   /// from all available employees; if still short, chosenCops becomes null and nothing happens.
   /// INFACE001 makes both rage quit and ends the mission, INFACE002 stores their ids and sends
   /// both home, and any other Id throws.
   /// </summary>
   private void DoCops(List<Employee> cops)
   {
      CopIds = null;

      chosenCops = cops.GetRandomItems(2);
      if (chosenCops.Count < 2)
      {
         foreach (var cop in GameManager.State.Employees.Employees)
         {
            // The Contains check keeps a randomly picked cop from being added twice.
            if (!cop.IsDead && !cop.IsFired && !cop.IsUnderInvestigation && !chosenCops.Contains(cop))
            {
               chosenCops.Add(cop);

               if (chosenCops.Count == 2)
               {
                  break;
               }
            }
         }
      }

      if (chosenCops.Count < 2)
      {
         chosenCops = null;
         return;
      }

      if (Id == "INFACE001")
      {
         GameManager.State.Employees.RageQuit(chosenCops[0]);
         GameManager.State.Employees.RageQuit(chosenCops[1]);
         IsDone = true;
      }
      else if (Id == "INFACE002")
      {
         ChosenCopIds = new List<string>();
         ChosenCopIds.Add(chosenCops[0].Id);
         ChosenCopIds.Add(chosenCops[1].Id);

         GameManager.State.Employees.SendHome(chosenCops[0], false);
         GameManager.State.Employees.SendHome(chosenCops[1], false);
      }
      else
      {
         throw new ApplicationException("Invalid in-your-face mission has cop ids: " + Id);
      }
   }
}
