/*
 * A record type whose JSON load reads no keys.
 */
using System;
using UnityEngine;
using LitJson;

[Serializable]
public class PsychoTestData : BaseData
{
    protected override void LoadFromJson(JsonData data)
    {
    }
}
