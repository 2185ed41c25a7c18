/*
 * Reads a location's map position from two JSON keys.
 */
using System;
using UnityEngine;
using LitJson;

[Serializable]
public class LocationData : BaseData
{
    public float X;
    public float Y;

    protected override void LoadFromJson(JsonData data)
    {
        // Uses the indexer rather than TryGetValue, so both keys are required. Each value is read
        // as a whole number and stored as a float.
        X = (long)data["positionx"];
        Y = (long)data["positiony"];
    }
}
