/*
 * Holds all investigation records as a lazily loaded data asset and filters them by day and
 * starting hour. It builds resource paths for each investigation's main, begin, end and numbered
 * frame images, and each image getter pairs a path builder with a sprite load through the shared
 * resource manager, so callers can ask for either the path or the sprite. After loading, the
 * post-process step copies the id of the gang tied to each investigation into its GangId.
 */
using UnityEngine;
using System.Collections.Generic;

public class InvestigationDatabase : BaseDatabase<InvestigationDatabase, InvestigationData>
{
    // Constants
    private const string AssetName = "Data/InvestigationDatabase";
    private const string MenuName = "This is the Police/Data/Investigation Database...";

    // Static
    private static InvestigationDatabase instance;

    /// <summary>
    /// Returns all the investigations for a given day
    /// </summary>
    public List<InvestigationData> GetItemsForDay(int day, float startingHour)
    {
        // Keeps items on the given day that start at or after startingHour. With day 2 and
        // startingHour 14, an item at day 2, time 13.5 is dropped, one at 14 is kept, and items on
        // other days are never kept.
        var investigations = new List<InvestigationData>();
        foreach (var item in Items)
        {
            if (item.Day == day && item.Time >= startingHour)
            {
                investigations.Add(item);
            }
        }
        return investigations;
    }

    public static string GetInvestigationImagePath(string id)
    {
        return string.Format("Investigations/{0}/Main", id);
    }
    
    public static Sprite GetInvestigationImage(string id)
    {
        return MyResourceManager.LoadSprite(GetInvestigationImagePath(id));
    }
    
    public static string GetInvestigationBeginFramePath(string id)
    {
        return string.Format("Investigations/{0}/Begin", id);
    }
    
    public static Sprite GetInvestigationBeginFrame(string id)
    {
        return MyResourceManager.LoadSprite(GetInvestigationBeginFramePath(id));
    }
    
    public static string GetInvestigationEndFramePath(string id)
    {
        return string.Format("Investigations/{0}/End", id);
    }
    
    public static Sprite GetInvestigationEndFrame(string id)
    {
        return MyResourceManager.LoadSprite(GetInvestigationEndFramePath(id));
    }
    
    public static string GetInvestigationFramePath(string id, int frame)
    {
        // Pads the frame number to two digits: frame 3 gives "Investigations/<id>/Frame03", and
        // frame 12 gives "Frame12".
        return string.Format("Investigations/{0}/Frame{1:00}", id, frame);
    }
    
    public static Sprite GetInvestigationFrame(string id, int frame)
    {
        return MyResourceManager.LoadSprite(GetInvestigationFramePath(id, frame));
    }

    protected override void DoPostProcess()
    {
        foreach (var investigation in Items)
        {
            // An investigation with no gang found keeps whatever GangId it already had.
            var gang = GangDatabase.GetInvestigationGang(investigation.Id);
            if (gang != null) investigation.GangId = gang.Id;
        }
    }

    // Getters
    public static InvestigationDatabase Instance
    {
        get
        {
            // Loads the asset on first access only; later calls reuse the cached static field.
            if (instance == null)
            {
                instance = DataAssetManager.LoadOrCreateDataAsset<InvestigationDatabase>(AssetName);
            }
            return instance;
        }
    }
}
