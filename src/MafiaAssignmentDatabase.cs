/*
 * Holds mafia assignments as a lazily loaded data asset, with two lookups. The day lookup uses the
 * day of the linked crime in the crime database, and the other lookup finds the assignment for an
 * investigation id.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class MafiaAssignmentDatabase : BaseDatabase<MafiaAssignmentDatabase, MafiaAssignmentData>
{
    // Constants
    private const string AssetName = "Data/MafiaAssignmentDatabase";
    private const string MenuName = "This is the Police/Data/Mafia Assignment Database...";

    // Static
    private static MafiaAssignmentDatabase instance;

    public List<MafiaAssignmentData> GetItemsForDay(int day)
    {
        // Assignments without a crime id are never returned. The day is taken from the crime
        // record, because the assignment stores no day of its own.
        var mafias = new List<MafiaAssignmentData>();
        foreach (var item in Items)
        {
            if (!string.IsNullOrEmpty(item.CrimeId))
            {
                var crime = CrimeDatabase.Instance[item.CrimeId];
                if (crime.Day == day) mafias.Add(item);
            }
        }
        return mafias;
    }

    public MafiaAssignmentData GetInvestigationAssignment(string investigationId)
    {
        // The first match in item order wins, and null is returned when nothing matches. Items
        // with a null investigation id are skipped, so a null argument never matches.
        foreach (var item in Items)
        {
            if (item.InvestigationId != null && item.InvestigationId == investigationId)
                return item;
        }
        return null;
    }
    
    // Getters
    public static MafiaAssignmentDatabase Instance
    {
        get
        {
            if (instance == null)
            {
                instance = DataAssetManager.LoadOrCreateDataAsset<MafiaAssignmentDatabase>(AssetName);
            }
            return instance;
        }
    }
}
