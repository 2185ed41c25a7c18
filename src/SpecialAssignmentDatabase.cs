/*
 * Holds special assignments as a lazily loaded data asset and returns those starting on a given
 * day. A single image path per assignment id serves both a sprite loader and a vector-asset
 * loader.
 */
using UnityEngine;
using System.Collections.Generic;

public class SpecialAssignmentDatabase : BaseDatabase<SpecialAssignmentDatabase, SpecialAssignmentData>
{
    // Constants
    private const string AssetName = "Data/SpecialAssignmentDatabase";
    private const string MenuName = "This is the Police/Data/Special Assignment Database...";

    // Static
    private static SpecialAssignmentDatabase instance;

    public List<SpecialAssignmentData> GetAssignmentsForDay(int day)
    {
        // Matches on Day only, so assignments still running from earlier days up to their deadline
        // are not returned.
        var assignments = new List<SpecialAssignmentData>();
        foreach (var item in Items)
        {
            if (item.Day == day) assignments.Add(item);
        }
        return assignments;
    }

    public static string GetAssignmentImagePath(string id)
    {
        return "SpecialAssignments/" + id;
    }

    public static Sprite GetAssignmentImage(string id)
    {
        return MyResourceManager.LoadSprite(GetAssignmentImagePath(id));
    }
    
    public static SVGImporter.SVGAsset GetAssignmentVectorImage(string id)
    {
        // Uses the same path as the sprite getter but loads through Resources as a vector asset.
        return Resources.Load<SVGImporter.SVGAsset>(GetAssignmentImagePath(id));
    }
    
    // Getters
    public static SpecialAssignmentDatabase Instance
    {
        get
        {
            if (instance == null)
            {
                // Loads the asset on first access and caches it.
                instance = DataAssetManager.LoadOrCreateDataAsset<SpecialAssignmentDatabase>(AssetName);
            }
            return instance;
        }
    }
}
