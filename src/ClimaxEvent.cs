/*
 * Tracks the climax storyline across its range of days: the assault plan, the assault units and
 * the notes unlocked so far. Each day inside the range, StartTheDay picks default sides if no
 * units exist yet and schedules that day's ClimaxAssignment missions for the plan. On the first
 * climax day, one tutorial message is scheduled just after the first spawned mission.
 * CalculateResults compares the slots that units have been placed in with the plan's expected
 * units and sets Won against a threshold. The threshold used depends on the mafia state.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class AssaultUnit
{
    public AssaultUnit() 
    { }

    public AssaultUnit(AssaultUnits type)
    {
        UnitType = type;
    }

    public AssaultUnits UnitType { get; set; }

    public AssaultSlots CurrentSlot { get; set; }
}

public static class AssaultUnitsExtensions
{
    /// <summary>
    /// Armored vehicles and water assault units use the standard text whatever isPrivateSWAT is;
    /// for every other unit the key gains "Private", so a Sniper with isPrivateSWAT true reads
    /// "ClimaxSniperPrivateDescription".
    /// </summary>
    public static string GetDescription(this AssaultUnits unit, bool isPrivateSWAT)
    {
        if (!isPrivateSWAT || unit == AssaultUnits.ArmoredVehicle || unit == AssaultUnits.WaterAssault)
        {
            return TextDatabase.GetLocalizedText("Climax" + unit + "Description");
        }
        else
        {
            return TextDatabase.GetLocalizedText("Climax" + unit + "PrivateDescription");
        }
    }
}

[Serializable]
public class ClimaxEvent
{
    private bool messageShown;

    public ClimaxEvent()
    {
        Units = new List<AssaultUnit>();
        Notes = new List<ClimaxNote>();
    }

    public AssaultPlans AssaultPlan { get; set; }

    public List<AssaultUnit> Units { get; set; }

    public List<ClimaxNote> Notes { get; set; }

    public bool IsInClimaxDays
    {
        get
        {
            // Both ends are inclusive, so the starting day and the end day both count as climax
            // days.
            return GameManager.State.Day >= GameParametersDatabase.Instance.ClimaxStartingDay
                && GameManager.State.Day <= GameParametersDatabase.Instance.ClimaxEndDay;
        }
    }

    public bool IsFirstDay
    {
        get
        {
            return GameManager.State.Day == GameParametersDatabase.Instance.ClimaxStartingDay;
        }
    }

    public bool IsFinalDay
    {
        get
        {
            return GameManager.State.Day == GameParametersDatabase.Instance.ClimaxEndDay;
        }
    }

    public bool Won { get; set; }

    public void OnDeserialization()
    {

    }

    public void StartTheDay()
    {
        if (!IsInClimaxDays)
        {
            return;
        }

        // An empty unit list means no side has been chosen yet, so it defaults to supporting
        // Rogers, which uses the SlaughterHouse plan.
        if (Units.Count == 0)
        {
            ChooseSides(true);
        }
        SpawnMissions();
    }
        
    public void ChooseSides(bool supportRogers)
    {
        AssaultPlan = supportRogers ? AssaultPlans.SlaughterHouse : AssaultPlans.CityHall;

        // Clearing first drops any slot placements made earlier, so a new choice starts with a
        // fresh roster.
        Units.Clear();
        if (supportRogers)
        {
            // Both rosters have twelve units. This one has 1 TeamLead, 5 Assault, 3 Breacher, 2
            // Sniper and 1 ArmoredVehicle.
            Units.Add(new AssaultUnit(AssaultUnits.TeamLead));
            Units.Add(new AssaultUnit(AssaultUnits.Assault));
            Units.Add(new AssaultUnit(AssaultUnits.Assault));
            Units.Add(new AssaultUnit(AssaultUnits.Assault));
            Units.Add(new AssaultUnit(AssaultUnits.Assault));
            Units.Add(new AssaultUnit(AssaultUnits.Assault));
            Units.Add(new AssaultUnit(AssaultUnits.Breacher));
            Units.Add(new AssaultUnit(AssaultUnits.Breacher));
            Units.Add(new AssaultUnit(AssaultUnits.Breacher));
            Units.Add(new AssaultUnit(AssaultUnits.Sniper));
            Units.Add(new AssaultUnit(AssaultUnits.Sniper));
            Units.Add(new AssaultUnit(AssaultUnits.ArmoredVehicle));
        }
        else
        {
            // The CityHall roster has 1 TeamLead, 4 Assault, 2 Breacher, 2 WaterAssault and 3
            // Sniper, with no armored vehicle.
            Units.Add(new AssaultUnit(AssaultUnits.TeamLead));
            Units.Add(new AssaultUnit(AssaultUnits.Assault));
            Units.Add(new AssaultUnit(AssaultUnits.Assault));
            Units.Add(new AssaultUnit(AssaultUnits.Assault));
            Units.Add(new AssaultUnit(AssaultUnits.Assault));
            Units.Add(new AssaultUnit(AssaultUnits.Breacher));
            Units.Add(new AssaultUnit(AssaultUnits.Breacher));
            Units.Add(new AssaultUnit(AssaultUnits.WaterAssault));
            Units.Add(new AssaultUnit(AssaultUnits.WaterAssault));
            Units.Add(new AssaultUnit(AssaultUnits.Sniper));
            Units.Add(new AssaultUnit(AssaultUnits.Sniper));
            Units.Add(new AssaultUnit(AssaultUnits.Sniper));
        }
    }

    public void UnlockNote(string id)
    {
        var note = new ClimaxNote();
        note.Initialize(id);
        Notes.Add(note);
    }

    public void CalculateResults()
    {
        // Each plan item names a slot and up to three unit types expected in it. The score counts
        // how many of those expectations the units placed in that slot meet.
        var data = ClimaxAssaultDatabase.Instance.GetItemsForPlan(AssaultPlan);
        var numCorrect = 0;
        var units = new List<AssaultUnit>();
        foreach (var item in data)
        {
            // The candidate list is reused, so it is cleared for each item and holds only units
            // whose CurrentSlot equals this item's slot.
            units.Clear();
            foreach (var unit in Units)
            {
                if (unit.CurrentSlot == item.Slot)
                {
                    units.Add(unit);
                }
            }

            // Each of the three expected types adds one point when PopItem returns a non-null unit
            // from this slot's candidates, so an item is worth at most three points.
            if (units.PopItem(u => u.UnitType == item.Unit1) != null)
            {
                numCorrect++;
            }
            if (units.PopItem(u => u.UnitType == item.Unit2) != null)
            {
                numCorrect++;
            }
            if (units.PopItem(u => u.UnitType == item.Unit3) != null)
            {
                numCorrect++;
            }
        }

        Debug.Log("Num correct: " + numCorrect);

        // The same count is compared with a different success threshold depending on
        // JackAcceptedToWorkForMafia.
        if (GameManager.State.Mafia.JackAcceptedToWorkForMafia)
        {
            Won = numCorrect >= GameParametersDatabase.Instance.ClimaxNumToSucceedKendrickAlive;
        }
        else
        {
            Won = numCorrect >= GameParametersDatabase.Instance.ClimaxNumToSucceedKendrickDead;
        }
    }

    private void SpawnMissions()
    {
        // This converts the game day into a 1-based climax day: with a starting day of 20, game
        // day 22 gives day 3.
        var day = GameManager.State.Day - GameParametersDatabase.Instance.ClimaxStartingDay + 1;
        foreach (var missionData in ClimaxDatabase.Instance.GetItemsForDay(day, AssaultPlan))
        {
            var mission = new ClimaxAssignment();
            mission.Initialize(missionData);
            DayManager.Instance.ScheduleAssignment(mission);
            // This is called for every spawned mission, but only the first call on the first day
            // goes past ShowMessage's guard.
            ShowMessage(mission.Time);
        }
    }

    private void ShowMessage(float time)
    {
        // messageShown makes this a one-time action for the instance, and on any day other than
        // the first it does nothing.
        if (messageShown || !IsFirstDay)
        {
            return;
        }

        messageShown = true;
        // The message is scheduled 0.1 after the mission's start time, so it appears just after
        // that mission.
        DayManager.Instance.ScheduleAction(time + 0.1f, () =>
            {
                var title = TextDatabase.GetLocalizedText("ClimaxTutorialTitle1");
                // The CityHall plan gets Chaffee's image, sender and text. Any other plan gets the
                // SlaughterHouse image with the Rogers sender and the mayor text.
                var isCityHall = AssaultPlan == AssaultPlans.CityHall;
                var image = isCityHall ? "Messages/Climax/CityHall Tutorial" : "Messages/Climax/SlaughterHouse Tutorial";
                var sender = isCityHall ? TextDatabase.GetLocalizedText("ChaffeeSenderName") : TextDatabase.GetLocalizedText("RogersSenderName");
                var message = isCityHall ? TextDatabase.GetLocalizedText("ClimaxTutorialText1Chaffee") : TextDatabase.GetLocalizedText("ClimaxTutorialText1Mayor");
                BaseWindowSingleton<GenericMessageWindow>.Instance.Show(title, 
                    sender, 
                    message,
                    image, 
                    string.Empty, 
                    true, 
                    null, 
                    TextDatabase.GetLocalizedText("Proceed"));
            }
        );
    }
}
