/*
 * Reads a loot item's price range from two JSON keys.
 */
using System;
using UnityEngine;
using LitJson;

[Serializable]
public class LootData : BaseData
{
    public int PriceMin;
    public int PriceMax;

    protected override void LoadFromJson(JsonData data)
    {
        // Both keys are read through the indexer, so both must be present.
        PriceMin = (int)data["price_min"];
        PriceMax = (int)data["price_max"];
    }
}
