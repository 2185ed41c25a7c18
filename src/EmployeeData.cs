/*
 * Fills one employee entry from a JSON record. Titles and demographic fields are parsed into
 * enums, numeric stats are read through TryGetValue, and an optional preset string marks the
 * employee as preset on a given shift.
 */
using UnityEngine;

[System.Serializable]
public class EmployeeData : BaseData
{
    public ResourceTypes Type;
    public int Professionalism;
    public int Badges;
    public int Energy;
    public int Alcoholism;
    public int AlcoholismTendency;
    public PoliticalViewTypes PoliticalViews;
    public GenderTypes Gender;
    public RaceGroups Race;
    public AgeGroups Age;
    public bool IsPreset;
    public Shifts PresetShift;
    public int Laziness;

    protected override void LoadFromJson(LitJson.JsonData data)
    {
        // The enum fields are read with the indexer rather than TryGetValue, so these keys are
        // expected in every record.
        Type = data["title"].ToString().Parse<ResourceTypes>();

        data.TryGetValue("professionalism", out Professionalism);
        data.TryGetValue("badges", out Badges);
        data.TryGetValue("energy", out Energy);
        data.TryGetValue("alcoholism", out Alcoholism);
        data.TryGetValue("alcoholism_tendency", out AlcoholismTendency);

        PoliticalViews = data["political_views"].ToString().Parse<PoliticalViewTypes>();
        Gender = data["gender"].ToString().Parse<GenderTypes>();
        Race = data["race"].ToString().Parse<RaceGroups>();
        Age = data["age"].ToString().Parse<AgeGroups>();

        data.TryGetValue("laziness", out Laziness);
        string preset;
        // IsPreset and PresetShift change only when "preset" exists and is non-empty. For example,
        // "A" sets IsPreset to true and parses PresetShift from "A", while an empty string leaves
        // both fields unchanged.
        if (data.TryGetValue("preset", out preset) && !string.IsNullOrEmpty(preset))
        {
            IsPreset = true;
            PresetShift = preset.Parse<Shifts>();
        }
    }
}
