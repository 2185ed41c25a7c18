/*
 * Holds labour-union records as a lazily loaded data asset and returns the records for a day that
 * start no earlier than a given hour.
 */
using UnityEngine;
using System.Collections.Generic;

public class LabourUnionDatabase : BaseDatabase<LabourUnionDatabase, LabourUnionData>
{
    // Constants
    private const string AssetName = "Data/LabourUnionDatabase";
    private const string MenuName = "This is the Police/Data/Labour-Union Database...";

    // Static
    private static LabourUnionDatabase instance;

    internal List<LabourUnionData> GetItemsForDay(int day, float startingHour)
    {
        // Builds a new list on each call, which is empty when nothing matches. Day 3 with hour 9
        // returns the day 3 items at time 9 or later, in asset order.
        var unions = new List<LabourUnionData>();
        foreach (var item in Items)
        {
            if (item.Day == day && item.Time >= startingHour)
            {
                unions.Add(item);
            }
        }
        return unions;
    }

    // Getters
    public static LabourUnionDatabase Instance
    {
        get
        {
            // Loads the asset on first access and caches it in the static field for later calls.
            if (instance == null)
            {
                instance = DataAssetManager.LoadOrCreateDataAsset<LabourUnionDatabase>(AssetName);
            }
            return instance;
        }
    }
}
