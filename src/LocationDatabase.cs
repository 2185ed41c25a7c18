/*
 * Holds location records as a lazily loaded data asset, together with snow overlay sprites
 * assigned in the editor. It also builds paths for and loads each location's day, night, winter
 * day and winter night images. Each path appends "DAY" or "NIGHT" straight onto the id, and winter
 * images sit under a Winter subfolder.
 */
using UnityEngine;

public class LocationDatabase : BaseDatabase<LocationDatabase, LocationData>
{
    // Constants
    private const string AssetName = "Data/LocationDatabase";
    private const string MenuName = "This is the Police/Data/Location Database...";

    // Serialized
    [SerializeField]
    private Sprite[] SnowOverlays = null;

    // Static
    private static LocationDatabase instance;

    public static Sprite GetRandomSnowOverlay()
    {
        // The integer form of Random.Range excludes its upper bound, so the index runs from 0 to
        // Length-1. This reads the cached static field directly, not the Instance property.
        var index = UnityEngine.Random.Range(0, instance.SnowOverlays.Length);
        return instance.SnowOverlays[index];
    }

    public static string GetLocationDayImagePath(string id)
    {
        // There is no separator before the suffix: id "Park" gives "Locations/ParkDAY".
        return "Locations/" + id + "DAY";
    }
    
    public static Sprite GetLocationDayImage(string id)
    {
        return MyResourceManager.LoadSprite(GetLocationDayImagePath(id));
    }

    public static string GetLocationNightImagePath(string id)
    {
        return "Locations/" + id + "NIGHT";
    }

    public static Sprite GetLocationNightImage(string id)
    {
        return MyResourceManager.LoadSprite(GetLocationNightImagePath(id));
    }

    public static string GetLocationWinterDayImagePath(string id)
    {
        // Id "Park" gives "Locations/Winter/ParkDAY".
        return "Locations/Winter/" + id + "DAY";
    }

    public static Sprite GetLocationWinterDayImage(string id)
    {
        return MyResourceManager.LoadSprite(GetLocationWinterDayImagePath(id));
    }

    public static string GetLocationWinterNightImagePath(string id)
    {
        return "Locations/Winter/" + id + "NIGHT";
    }

    public static Sprite GetLocationWinterNightImage(string id)
    {
        return MyResourceManager.LoadSprite(GetLocationWinterNightImagePath(id));
    }

    // Getters
    public static LocationDatabase Instance
    {
        get
        {
            // Loads the asset once, then returns the cached instance.
            if (instance == null)
            {
                instance = DataAssetManager.LoadOrCreateDataAsset<LocationDatabase>(AssetName);
            }
            return instance;
        }
    }
}
