/*
 * Holds press conference records as a lazily loaded data asset, with no lookups beyond those of
 * its base.
 */
using UnityEngine;

public class PressConferenceDatabase : BaseDatabase<PressConferenceDatabase, PressConferenceData>
{
    // Constants
    private const string AssetName = "Data/PressConferenceDatabase";
    private const string MenuName = "This is the Police/Data/Press Conference Database...";

    // Static
    private static PressConferenceDatabase instance;

    // Getters
    public static PressConferenceDatabase Instance
    {
        get
        {
            // Loads the asset on first access and caches it.
            if (instance == null)
            {
                instance = DataAssetManager.LoadOrCreateDataAsset<PressConferenceDatabase>(AssetName);
            }
            return instance;
        }
    }
}
