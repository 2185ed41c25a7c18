/*
 * Holds side quests as a lazily loaded data asset and returns the quests for a day that start no
 * earlier than a given hour. It also builds paths for each quest's main image and portrait; the
 * main image loads as a vector asset through Resources and the portrait as a sprite through the
 * shared manager.
 */
using UnityEngine;
using System.Collections.Generic;

public class SideQuestDatabase : BaseDatabase<SideQuestDatabase, SideQuestData>
{
    // Constants
    private const string AssetName = "Data/SideQuestDatabase";
    private const string MenuName = "This is the Police/Data/Side-Quest Database...";

    // Static
    private static SideQuestDatabase instance;

    /// <summary>
    /// Returns all the sideQuests for a given day
    /// </summary>
    internal List<SideQuestData> GetItemsForDay(int day, float startingHour)
    {
        // With day 4 and startingHour 10, a day 4 quest at time 10 is kept and one at 9.5 is
        // dropped; the list is new on each call.
        var sideQuests = new List<SideQuestData>();
        foreach (var item in Items)
        {
            if (item.Day == day && item.Time >= startingHour)
            {
                sideQuests.Add(item);
            }
        }
        return sideQuests;
    }

    public static string GetMainImagePath(string id)
    {
        // Id "Q1" gives "SideQuests/Q1/Main".
        return "SideQuests/" + id + "/Main";
    }
	
	public static SVGImporter.SVGAsset GetMainImage(string id)
    {
        return Resources.Load<SVGImporter.SVGAsset>(GetMainImagePath(id));
    }

    public static string GetPortraitPath(string id)
    {
		return "SideQuests/" + id + "/Portrait";
    }

    public static Sprite GetPortrait(string id)
    {
        return MyResourceManager.LoadSprite(GetPortraitPath(id));
    }

    // Getters
    public static SideQuestDatabase Instance
    {
        get
        {
            if (instance == null)
            {
                // Loads the asset on first access and caches it.
                instance = DataAssetManager.LoadOrCreateDataAsset<SideQuestDatabase>(AssetName);
            }
            return instance;
        }
    }
}
