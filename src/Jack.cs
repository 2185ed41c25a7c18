/*
 * Holds the player's money, salary, warnings, psycho test score and music library, and applies
 * them at the daily hooks. InitializeNewDay fills an empty library with the preset for the current
 * day and sets OutstandingSalray on payday. StartTheDay pays it through messages, turns pending
 * warnings into penalties, checks the officer count and psycho test, and may arrest. Warnings
 * escalate from a salary change to a staff cut to arrest, or go straight to arrest under scrutiny.
 * VinylsIds is the saved list, from which OnDeserialization rebuilds UnlockedVinyls.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;

[Serializable]
public class Jack
{
   public Jack()
   {
      Money = GameParametersDatabase.Instance.InitialMoneyInBank;
      Salary = GameParametersDatabase.Instance.InitialSalary;
      VinylsIds = new List<string>();
      UnlockedVinyls = new List<Vinyl>();
      PsychoTestScore = 10;
   }

   public int Money { get; set; }

   public int Salary { get; set; }

   public int OutstandingSalray { get; set; }

   public int MoneyEarned { get; set; }

   public int MoneySpent { get; set; }

   public int WarningsReceived { get; set; }

   public int OutstandingWarnings { get; set; }

   public bool ShouldBeArrested { get; set; }

   public int LastCatalogOpened { get; set; }

   public List<string> VinylsIds { get; set; }

   /// <summary>
   /// Skipped by XmlSerializer; rebuilt from VinylsIds through AddVinylObject.
   /// </summary>
   [XmlIgnore]
   public List<Vinyl> UnlockedVinyls { get; private set; }

   /// <summary>
   /// The CD check comes first, so once both start days are reached CD wins.
   /// </summary>
   public MusicPlayers CurrentPlayer {
      get
      {
         if (GameManager.State.Day >= GameParametersDatabase.Instance.CDPlayerStartDay)
         {
            return MusicPlayers.CD;
         }

         if (GameManager.State.Day >= GameParametersDatabase.Instance.CassettePlayerStartDay)
         {
            return MusicPlayers.Cassette;
         }

         return MusicPlayers.Vinyl;
      }
   }

   public int PsychoTestScore { get; set; }

   public bool PsychoTestPassed { get { return PsychoTestScore >= GameParametersDatabase.Instance.PsychoTestMinScore; } }

   /// <summary>
   /// True only from PsychoTestResultDay to PsychoTestObedienceLastDay inclusive with a failing
   /// score; in that window DoWarningPenalty arrests on any warning.
   /// </summary>
   public bool IsUnderScrutiny {
      get
      {
         return !PsychoTestPassed &&
                GameManager.State.Day >= GameParametersDatabase.Instance.PsychoTestResultDay &&
                GameManager.State.Day <= GameParametersDatabase.Instance.PsychoTestObedienceLastDay;
      }
   }

   public bool HasPsychoVinyl {
      get
      {
         foreach (var vinyl in UnlockedVinyls)
         {
            if (vinyl.IsPsycho)
            {
               return true;
            }
         }
         return false;
      }
   }

   /// <summary>
   /// AddVinylObject skips ids already present, so calling this again adds nothing.
   /// </summary>
   public void OnDeserialization()
   {
      foreach (var vinylId in VinylsIds)
      {
         AddVinylObject(vinylId);
      }
   }

   public void InitializeNewDay()
   {
      // An empty library gets the preset of its era: CD from SecondBlackoutEndDay, cassette from
      // ComaEndDay, vinyl before both.
      if (VinylsIds.Count == 0)
      {
         if (GameManager.State.Day >= GameParametersDatabase.Instance.SecondBlackoutEndDay)
         {
            InitializePreset(MusicPreset.CD);
         }
         else if (GameManager.State.Day >= GameParametersDatabase.Instance.ComaEndDay)
         {
            InitializePreset(MusicPreset.Cassette);
         }
         else
         {
            InitializePreset(MusicPreset.Vinyl);
         }
      }

      if (GameManager.State.IsPayday)
      {
         // Paid out by StartTheDay, which acts only on a value above zero.
         OutstandingSalray = Salary;
      }
   }

   public void ClearMusicLibrary()
   {
      UnlockedVinyls.Clear();
      VinylsIds.Clear();
   }

   /// <summary>
   /// Clearing first makes the preset replace the library rather than add to it.
   /// </summary>
   private void InitializePreset(MusicPreset preset)
   {
      ClearMusicLibrary();

      foreach (var vinyl in VinylDatabase.Instance.Items)
      {
         if (vinyl.Preset == preset)
         {
            UnlockVinyl(vinyl.Id);
         }
      }
   }

   public void StartTheDay()
   {
      if (OutstandingSalray > 0)
      {
         DoSalary();
         DoDeadSoulSalary();
      }

      // Pending warnings are added to the total and penalised once, with the new total choosing
      // the step.
      if (OutstandingWarnings > 0)
      {
         WarningsReceived += OutstandingWarnings;
         OutstandingWarnings = 0;
         DoWarningPenalty();
      }

      // Fewer than two living officers in the current shift flags an arrest.
      if (GameManager.State.Employees.CurrentShift.FindAll(c => c.Type == ResourceTypes.Officer && !c.IsDead).Count < 2)
      {
         ShouldBeArrested = true;
      }

      DoPsychoTest();

      // The flag may also come from a late Arrest call on the day before.
      if (ShouldBeArrested)
      {
         Arrest();
      }

      if (GameManager.State.Day == GameParametersDatabase.Instance.HealthMessageDay)
      {
         DayManager.Instance.ScheduleAction(16f, () =>
         {
            var title = TextDatabase.GetLocalizedText("HealthMessageTitle");
            var sender = TextDatabase.GetLocalizedText("HealthMessageSender");
            var text = TextDatabase.GetLocalizedText("HealthMessageText");
            GenericMessageWindow.Instance.Show(title, sender, text, "Messages/WorkLess", string.Empty, true);
         });
      }

      // Earning zero changes no totals but rechecks the money achievement.
      Earn(0);
   }

   public void Earn(int amount)
   {
      // Reaching 500000 or more unlocks the achievement on every such call.
      Money += amount;
      MoneyEarned += amount;

      if (Money >= 500000)
      {
         AchievementsManager.UnlockAchievement(Achievements.HarpoonedWhale);
      }
   }

   public void Spend(int amount)
   {
      Money -= amount;
      MoneySpent += amount;
   }

   /// <summary>
   /// Charges the current price and adds to both lists without the duplicate check UnlockVinyl
   /// makes.
   /// </summary>
   public void BuyVinyl(Vinyl vinyl)
   {
      Spend(vinyl.CurrentPrice);
      VinylsIds.Add(vinyl.Id);
      UnlockedVinyls.Add(vinyl);
   }

   public void UnlockVinyl(string id)
   {
      if (VinylsIds.Contains(id))
      {
         return;
      }

      VinylsIds.Add(id);
      AddVinylObject(id);
   }

   public void GiveWarningNextDay()
   {
      OutstandingWarnings++;
   }

   public void GiveWarning()
   {
      WarningsReceived++;
      DoWarningPenalty();
   }

   /// <summary>
   /// After 0.1 in-game hours the arrest is deferred through ShouldBeArrested to the next
   /// StartTheDay. Otherwise a day-start action shows the arrest message, then the old or new scene
   /// chosen by ComaEndDay, then game over and an analytics event with warning and officer counts.
   /// </summary>
   public void Arrest()
   {
      if (GameManager.State.HoursPassed > 0.1f)
      {
         ShouldBeArrested = true;
         return;
      }

      DayManager.Instance.DoActionWhenStartingDay(callback =>
      {
         var title = TextDatabase.GetLocalizedText("ArrestMessageTitle");
         var text = TextDatabase.GetLocalizedText("ArrestMessageText");
         var sender = TextDatabase.GetLocalizedText("Secretary");
         GenericMessageWindow.Instance.Show(title, sender, text, "Messages/Secretary", null, true, () =>
         {
            var sceneId = GameManager.State.Day < GameParametersDatabase.Instance.ComaEndDay ? "SARREST" : "SARRESTNEW";

            StoryScenePlayer.PlayScene(sceneId, result =>
            {
               GameOverWindow.Instance.Show(TextDatabase.GetLocalizedText("GameOverJailMessage"), true);
               var customEvent = "JackArrested";
               var parameters = new Dictionary<string, System.Object>()
               {
                  { "count", 1 },
                  { "num_warnings", WarningsReceived},
                  { "num_cops", GameManager.State.Employees.CurrentShift.FindAll(e => e.Type == ResourceTypes.Officer && !e.IsDead).Count }
               };
               MyAnalytics.CustomEvent(customEvent, parameters);
            });
         });
      });
   }

   /// <summary>
   /// Under scrutiny any warning arrests at once. Otherwise the first warning changes Salary by
   /// SalaryPenaltyPercent1 percent, the second by SalaryPenaltyPercent2 percent plus a staff cut,
   /// and later ones arrest. Example: salary 1000 with percent -10 gives 1000 + round(-100) = 900.
   /// </summary>
   private void DoWarningPenalty()
   {
      if (WarningsReceived > 0 && IsUnderScrutiny)
      {
         Arrest();
         return;
      }

      var title = TextDatabase.GetLocalizedText("UnionComplaintTitle");
      var sender = TextDatabase.GetLocalizedText("ProsecutorOffice");

      if (WarningsReceived == 1)
      {
         DayManager.Instance.ScheduleAction(0f, () =>
         {
            Salary += Mathf.RoundToInt(Salary * (GameParametersDatabase.Instance.SalaryPenaltyPercent1 / 100f));
            var message = string.Format(TextDatabase.GetLocalizedText("UnionComplaintResultMessage1"), Mathf.Abs(GameParametersDatabase.Instance.SalaryPenaltyPercent1));

            GenericMessageWindow.Instance.Show(title, sender, message, "Messages/SpecialEvents/HearingReminder", "Sounds/Court Order", true);
         });
      }
      else if (WarningsReceived == 2)
      {
         DayManager.Instance.ScheduleAction(0f, () =>
         {
            Salary += Mathf.RoundToInt(Salary * (GameParametersDatabase.Instance.SalaryPenaltyPercent2 / 100f));
            var message = string.Format(TextDatabase.GetLocalizedText("UnionComplaintResultMessage2"), Mathf.Abs(GameParametersDatabase.Instance.SalaryPenaltyPercent2));

            // The cops returned by ReduceStaff are listed by id in the message.
            var cops = GameManager.State.Employees.ReduceStaff();
            var copIds = new List<string>();
            foreach (var cop in cops)
            {
               copIds.Add(cop.Id);
            }
            GenericMessageWindow.Instance.Show(title, sender, message, copIds, "Messages/SpecialEvents/HearingReminder", "Sounds/Court Order", true);
         });
      }
      else
      {
         Arrest();
      }
   }

   /// <summary>
   /// The linear scan keeps ids unique in UnlockedVinyls; new entries are built from the database
   /// record.
   /// </summary>
   private void AddVinylObject(string id)
   {
      for (int i = 0; i < UnlockedVinyls.Count; i++)
      {
         if (UnlockedVinyls[i].Id == id)
         {
            return;
         }
      }

      UnlockedVinyls.Add(new Vinyl(VinylDatabase.Instance[id]));
   }

   /// <summary>
   /// Paid only when the player opens the message, then zeroed so it cannot be paid twice.
   /// </summary>
   private void DoSalary()
   {
      MessageList.Instance.AddNewMessage(TextDatabase.GetLocalizedText("SalaryTitle"),
         TextDatabase.GetLocalizedText("SalarySender"),
         () =>
      {
         MoneyRecievedWindow.Instance.ShowSalary(OutstandingSalray);
         Earn(OutstandingSalray);
         OutstandingSalray = 0;
      });
   }

   /// <summary>
   /// Dead employees not yet declared dead still draw salary; if any exist, the player picks
   /// keeping it all or sharing it.
   /// </summary>
   private void DoDeadSoulSalary()
   {
      var deadsouls = GameManager.State.Employees.Employees.FindAll(e => e.IsDead && !e.IsDeclaredDead);
      if (deadsouls.Count == 0)
      {
         return;
      }

      MessageList.Instance.AddNewMessage(TextDatabase.GetLocalizedText("DeadSoulSalaryMessageTitle"),
         TextDatabase.GetLocalizedText("DeadSoulSalaryMessageSender"),
         () =>
         {
            DeadSoulSalaryWindow.Instance.Show(deadsouls, () =>
            {
               TakeAllDeadSoulIncome(deadsouls);
            }, () =>
            {
               ShareDeadSoulIncome(deadsouls);
            });
         });
   }

   /// <summary>
   /// Both choices report illegal activity to the labour union.
   /// </summary>
   private void TakeAllDeadSoulIncome(List<Employee> deadsouls)
   {
      var amount = GetDeadSoulIncome(deadsouls);
      Earn(amount);
      GameManager.State.LabourUnion.ReportIllegalActivity();
   }

   private void ShareDeadSoulIncome(List<Employee> deadsouls)
   {
      var amount = GetDeadSoulIncome(deadsouls);
      // Integer math truncates: 250 at 40 percent earns 250 * 40 / 100 = 100.
      Earn(amount * GameParametersDatabase.Instance.DeadSoulSharePercentage / 100);
      GameManager.State.Employees.TeamLoyalty += GameParametersDatabase.Instance.DeadSoulIncomeShareTLBonus;
      GameManager.State.LabourUnion.ReportIllegalActivity();
   }

   /// <summary>
   /// Zeroes each salary as it sums, so a second call on the same list returns 0.
   /// </summary>
   private static int GetDeadSoulIncome(List<Employee> deadsouls)
   {
      int amount = 0;
      foreach (var cop in deadsouls)
      {
         amount += cop.OutstandingSalary;
         cop.OutstandingSalary = 0;
      }

      return amount;
   }

   /// <summary>
   /// On the message day the invitation is scheduled one hour before the day ends; on the result
   /// day a good or bad result message is sent by PsychoTestPassed.
   /// </summary>
   private void DoPsychoTest()
   {
      if (GameManager.State.Day == GameParametersDatabase.Instance.PsychoTestMessageDay)
      {
         MessageList.Instance.ScheduleNewMessage(TextDatabase.GetLocalizedText("PsychoTestMessageTitle"),
            TextDatabase.GetLocalizedText("CityHall"), () =>
            {
               GenericMessageWindow.Instance.Show(TextDatabase.GetLocalizedText("PsychoTestMessageTitle"),
                  TextDatabase.GetLocalizedText("CityHall"), TextDatabase.GetLocalizedText("PsychoTestMessageText"),
                  "Messages/PsychoTest/Psychiatrist Invitation", string.Empty, false);
            }, null, GameManager.State.DayLengthInHours - 1f);
      }

      if (GameManager.State.Day == GameParametersDatabase.Instance.PsychoTestResultDay)
      {
         if (PsychoTestPassed)
         {
            MessageList.Instance.AddNewMessage(TextDatabase.GetLocalizedText("PsychoTestMessageTitle"),
               TextDatabase.GetLocalizedText("PsychoTestTherapistName"), () =>
               {
                  GenericMessageWindow.Instance.Show(TextDatabase.GetLocalizedText("PsychoTestGoodResultMessageTitle"),
                     TextDatabase.GetLocalizedText("PsychoTestTherapistName"), TextDatabase.GetLocalizedText("PsychoTestGoodResultMessageText"),
                     "Messages/PsychoTest/Psychiatrist Result Good", string.Empty, false);
               });
         }
         else
         {
            MessageList.Instance.AddNewMessage(TextDatabase.GetLocalizedText("PsychoTestMessageTitle"),
               TextDatabase.GetLocalizedText("CityHall"), () =>
               {
                  GenericMessageWindow.Instance.Show(TextDatabase.GetLocalizedText("PsychoTestBadResultMessageTitle"),
                     TextDatabase.GetLocalizedText("CityHall"), TextDatabase.GetLocalizedText("PsychoTestBadResultMessageText"),
                     "Messages/PsychoTest/Psychiatrist Result Bad", string.Empty, false);
               });
         }
      }
   }
}
