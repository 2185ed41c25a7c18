/*
 * Holds the missions the player accepted and passes the daily hooks on to each of them.
 * StartTheDay schedules the mission of the current day, which joins Missions only on acceptance,
 * and queues every mission's shift message. InitializeNewDay first drops missions never accepted
 * or already done.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class InYourFaceMissionManager
{
   public InYourFaceMissionManager()
   {
      Missions = new List<InYourFaceMission>();
   }

   public List<InYourFaceMission> Missions { get; set; }

   public void InitializeNewDay()
   {
      // Removing first means missions finished yesterday get no further calls.
      Missions.RemoveAll(m => !m.IsAccepted || m.IsDone);

      foreach (var mission in Missions)
      {
         mission.InitialzieNewDay();
      }
   }

   public void ShowShiftMessage(Action callback)
   {
      ShowShiftMessage(0, callback);
   }

   public void StartTheDay()
   {
      ScheduleMissions();
      DayManager.Instance.DoActionWhenStartingDay(ShowShiftMessage);

      foreach (var mission in Missions)
      {
         mission.StartTheDay();
      }
   }

   public void OnDeserialization()
   {
      foreach (var mission in Missions)
      {
         mission.OnDeserialization();
      }
   }

   private void ScheduleMissions()
   {
      var missionData = InYourFaceDatabase.Instance.GetMissionOfTheDay(GameManager.State.Day);
      if (missionData != null)
      {
         var mission = new InYourFaceMission();
         mission.Initialize(missionData);

         DayManager.Instance.ScheduleAction(missionData.Time.DataTimeToGameTime(), () =>
         {
            mission.Show(() =>
            {
               Missions.Add(mission);
            });
         });
      }
   }

   /// <summary>
   /// Shows each mission's message in list order, each callback starting the next, and calls
   /// callback after the last; an empty list calls it at once.
   /// </summary>
   private void ShowShiftMessage(int index, Action callback)
   {
      if (index >= Missions.Count)
      {
         callback();
         return;
      }

      Missions[index].ShowShiftMessage(() => ShowShiftMessage(++index, callback));
   }
}
