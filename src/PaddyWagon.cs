using System;
using System.Xml.Serialization;

/// <summary>
/// Contributes only a multiplier to job points, no additive part.
/// </summary>
[Serializable]
public class PaddyWagon : Resource
{
    public PaddyWagon()
    {
        IsActivated = false;
    }

    public override ResourceTypes Type
    {
        get { return ResourceTypes.PaddyWagon; }
    }

    public bool IsActivated { get; set; }

    /// <summary>
    /// Set once the giveaway day has asked whether to take the wagon.
    /// </summary>
    public bool IsOffered { get; set; }
    public override float GetMultiplicativeJP(Assignment call)
    {
        return GameParametersDatabase.Instance.PaddyWagonJPMultiplier;
    }

}
