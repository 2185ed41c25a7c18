/// <summary>
/// Services the Labour Union sells; the names feed the "LabourUnionService" text keys.
/// </summary>
public enum LabourUnionServices
{
    PoliticalViews,
    NoMunicipal,
    FireIllegally,
    HireSnitch
}
