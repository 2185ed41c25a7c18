/*
 * Holds the day-off reason entries as a data asset that is reached through a lazily loaded
 * singleton, and each entry reads an integer severity from its JSON record.
 */
using UnityEngine;

public class DayOffReasonDatabase : BaseDatabase<DayOffReasonDatabase, DayOffReasonData>
{
    private const string AssetName = "Data/DayOffReasonDatabase";
    private const string MenuName = "This is the Police/Data/Day-Off Reason Database...";

    private static DayOffReasonDatabase instance;

    public static DayOffReasonDatabase Instance
    {
        get
        {
            // The asset is loaded or created on first access only, and later calls reuse the
            // cached instance.
            if (instance == null)
            {
                instance = DataAssetManager.LoadOrCreateDataAsset<DayOffReasonDatabase>(AssetName);
            }
            return instance;
        }
    }
}

[System.Serializable]
public class DayOffReasonData : BaseData
{
    public int Severity;

    protected override void LoadFromJson(LitJson.JsonData data)
    {
        data.TryGetValue("severity", out Severity);
    }
}
