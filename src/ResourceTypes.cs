/// <summary>
/// Parsed by name from the "title" column of the employee sheet; text keys are "ResourceTypes"
/// plus the name.
/// </summary>
public enum ResourceTypes
{
    Officer,
    Detective,
    Swat,
    PaddyWagon
}
