/*
 * Holds mafia-wars missions as a lazily loaded data asset and returns the missions for a game day,
 * counted from the configured start day. It also builds and loads a mission image by id.
 */
using UnityEngine;
using System.Collections.Generic;

public class MafiaWarsDatabase : BaseDatabase<MafiaWarsDatabase, MafiaWarsData>
{
    // Constants
    private const string AssetName = "Data/MafiaWarsDatabase";
    private const string MenuName = "This is the Police/Data/Mafia Wars Database...";

    // Static
    private static MafiaWarsDatabase instance;

    /// <summary>
    /// Gets the mission for open for the given day 
    /// </summary>
    public List<MafiaWarsData> GetItemsForDay(int day)
    {
        // Record days count from the start day. With MafiaWarsStartDay 5, game day 7 becomes 7 - 4
        // = 3 and matches records with Day 3. Game days before 5 become 0 or less.
        var mission = new List<MafiaWarsData>();
        day -= GameParametersDatabase.Instance.MafiaWarsStartDay - 1; // Only open after the starting day
        foreach (var item in Items)
        {
            if (item.Day == day) mission.Add(item);
        }
        return mission;
    }

    public static string GetMissionImagePath(string id)
    {
        // Id "M1" gives "MafiaWars/M1".
        return "MafiaWars/" + id;
    }

    public static Sprite GetMissionImage(string id)
    {
        return MyResourceManager.LoadSprite(GetMissionImagePath(id));
    }

    // Getters
    public static MafiaWarsDatabase Instance
    {
        get
        {
            if (instance == null)
            {
                // Loads the asset on first access and caches it.
                instance = DataAssetManager.LoadOrCreateDataAsset<MafiaWarsDatabase>(AssetName);
            }
            return instance;
        }
    }
}
