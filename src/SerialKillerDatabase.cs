/*
 * Holds serial-killer cases as a lazily loaded data asset and picks the case for a game day,
 * counted from the configured start day. It also loads each case's murder, card, evidence and
 * frame images as vector assets, each in a blocking form and an async form that returns a
 * ResourceRequest for the caller to wait on.
 */
using UnityEngine;

public class SerialKillerDatabase : BaseDatabase<SerialKillerDatabase, SerialKillerData>
{
    // Constants
    private const string AssetName = "Data/SerialKillerDatabase";
    private const string MenuName = "This is the Police/Data/Serial Killer Database...";

    // Static
    private static SerialKillerDatabase instance;

    public SerialKillerData GetItemForDay(int day)
    {
        // With SerialKillerStartDay 10, game day 12 becomes 12 - 9 = 3 and matches a case with Day
        // 3.
        day -= GameParametersDatabase.Instance.SerialKillerStartDay - 1; // Only open after the starting day
        foreach (var item in Items)
        {
            // Only the first case in item order for that day is returned, and null is returned
            // when none matches.
            if (item.Day == day) return item;
        }
        return null;
    }

    public static SVGImporter.SVGAsset GetMurderImage(string id)
    {
        return Resources.Load<SVGImporter.SVGAsset>(string.Format("SerialKiller/{0}/Murder", id));
    }
    
    public static ResourceRequest GetMurderImageAsync(string id)
    {
        // Returns at once; the loaded asset is read from the request once it completes.
        return Resources.LoadAsync<SVGImporter.SVGAsset>(string.Format("SerialKiller/{0}/Murder", id));
    }
    
    public static SVGImporter.SVGAsset GetCardImage(string id)
    {
        return Resources.Load<SVGImporter.SVGAsset>(string.Format("SerialKiller/{0}/Card", id));
    }
    
    public static ResourceRequest GetCardImageAsync(string id)
    {
        return Resources.LoadAsync<SVGImporter.SVGAsset>(string.Format("SerialKiller/{0}/Card", id));
    }
    
    public static SVGImporter.SVGAsset GetEvidenceImage(string id)
    {
        return Resources.Load<SVGImporter.SVGAsset>(string.Format("SerialKiller/{0}/Evidence", id));
    }
    
    public static ResourceRequest GetEvidenceImageAsync(string id)
    {
        return Resources.LoadAsync<SVGImporter.SVGAsset>(string.Format("SerialKiller/{0}/Evidence", id));
    }
    
    public static SVGImporter.SVGAsset GetFrameImage(string id, int index)
    {
        // The index is not padded: index 3 gives "SerialKiller/<id>/Frame3", unlike the two-digit
        // investigation frames.
        return Resources.Load<SVGImporter.SVGAsset>(string.Format("SerialKiller/{0}/Frame{1}", id, index));
    }

    public static ResourceRequest GetFrameImageAsync(string id, int index)
    {
        return Resources.LoadAsync<SVGImporter.SVGAsset>(string.Format("SerialKiller/{0}/Frame{1}", id, index));
    }

    // Getters
    public static SerialKillerDatabase Instance
    {
        get
        {
            if (instance == null)
            {
                instance = DataAssetManager.LoadOrCreateDataAsset<SerialKillerDatabase>(AssetName);
            }
            return instance;
        }
    }
}
