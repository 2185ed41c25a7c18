/*
 * Holds psycho-test records as a lazily loaded data asset and loads each record's image as a
 * vector asset by id.
 */
using UnityEngine;

public class PsychoTestDatabase : BaseDatabase<PsychoTestDatabase, PsychoTestData>
{
    // Constants
    private const string AssetName = "Data/PsychoTestDatabase";
    private const string MenuName = "This is the Police/Data/Psycho-Test Database...";

    // Static
    private static PsychoTestDatabase instance;

    public static string GetImagePath(string id)
    {
        return "PsychoTest/" + id;
    }

    public static SVGImporter.SVGAsset GetImage(string id)
    {
        // Loads through Resources as a vector asset, not through the shared sprite manager that
        // other image getters use.
        return Resources.Load<SVGImporter.SVGAsset>(GetImagePath(id));
    }

    // Getters
    public static PsychoTestDatabase Instance
    {
        get
        {
            if (instance == null)
            {
                // Loads the asset on first access and caches it.
                instance = DataAssetManager.LoadOrCreateDataAsset<PsychoTestDatabase>(AssetName);
            }
            return instance;
        }
    }
}
