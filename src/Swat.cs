/*
 * A SWAT unit whose upgrade levels scale its job points and set its uses per day. Once used up, it
 * reads as back at the end of its trip and flagged for removal.
 */
using System;
using System.Xml.Serialization;

[Serializable]
public class Swat : Resource
{
    public Swat()
    {
    }

    public override ResourceTypes Type
    {
        get { return ResourceTypes.Swat; }
    }

    public int EffectivenessLevel { get; set; }

    public int EnduranceLevel { get; set; }

    public float EffectivenessMultiplier
    {
        // Example: effectiveness level 2 with a 25 upgrade gives 1 + 2 × 0.25 = 1.5.
        get { return 1 + (EffectivenessLevel * (GameParametersDatabase.Instance.SwatEffectivenessUpgrade / 100f)); }
    }

    public int MaxUseCount
    {
        // Endurance level 0 allows one use a day.
        get { return (EnduranceLevel + 1); }
    }

    public override float TravelTimer
    {
        get {

            if (UseCountToday >= MaxUseCount) {
                return 1;
            } else {
                return base.TravelTimer;
            }
        }
    }

    /// <summary>
    /// Not saved, so the day's use count restarts from 0 after loading.
    /// </summary>
    [XmlIgnore]
    public int UseCountToday { get; set; }

    public override bool ShouldBeRemoved
    {
        get
        {
            return UseCountToday >= MaxUseCount;
        }
    }

    public void UpgradeEndurance()
    {
        EnduranceLevel++;
    }

    public void UpgradePower()
    {
        EffectivenessLevel++;
    }

    public override float GetAdditiveJP(Assignment call)
    {
        return GameParametersDatabase.Instance.SwatJobPoints * EffectivenessMultiplier;
    }
}
