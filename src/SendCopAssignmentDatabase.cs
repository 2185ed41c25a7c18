/*
 * Holds send-cop assignments as a lazily loaded data asset and returns those for a given day.
 */
using UnityEngine;
using System.Collections.Generic;

public class SendCopAssignmentDatabase : BaseDatabase<SendCopAssignmentDatabase, SendCopAssignmentData>
{
    // Constants
    private const string AssetName = "Data/SendCopAssignmentDatabase";
    private const string MenuName = "This is the Police/Data/Send-Cop Assignment Database...";

    // Static
    private static SendCopAssignmentDatabase instance;

    public List<SendCopAssignmentData> GetItemsForDay(int day)
    {
        // Builds a fresh list on each call with every item whose Day equals the argument exactly,
        // with no start-day offset and no hour filter.
        var sendCops = new List<SendCopAssignmentData>();
        foreach (var item in Items)
        {
            if (item.Day == day) sendCops.Add(item);
        }
        return sendCops;
    }

    // Getters
    public static SendCopAssignmentDatabase Instance
    {
        get
        {
            if (instance == null)
            {
                // Loads the asset on first access and caches it.
                instance = DataAssetManager.LoadOrCreateDataAsset<SendCopAssignmentDatabase>(AssetName);
            }
            return instance;
        }
    }
}
