/*
 * Holds loot records as a lazily loaded data asset, with helpers that build a loot image path from
 * its id and load that image as a sprite.
 */
using UnityEngine;

public class LootDatabase : BaseDatabase<LootDatabase, LootData>
{
    // Constants
    private const string AssetName = "Data/LootDatabase";
    private const string MenuName = "This is the Police/Data/Loot Database...";

    // Static
    private static LootDatabase instance;

    public static string GetImagePath(string id)
    {
        // The id is appended as is: "Watch" gives "Loots/Watch".
        return "Loots/" + id;
    }

    public static Sprite GetImage(string id)
    {
        return MyResourceManager.LoadSprite(GetImagePath(id));
    }

    // Getters
    public static LootDatabase Instance
    {
        get
        {
            if (instance == null)
            {
                // Loads the asset on first access and caches it.
                instance = DataAssetManager.LoadOrCreateDataAsset<LootDatabase>(AssetName);
            }
            return instance;
        }
    }
}
