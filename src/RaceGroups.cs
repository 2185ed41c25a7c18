/// <summary>
/// Parsed by name from the "race" column of the employee sheet.
/// </summary>
public enum RaceGroups
{
    Other,
    African,
    Asian
}
