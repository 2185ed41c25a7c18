/// <summary>
/// Parsed by name from the "age" column of the employee sheet.
/// </summary>
public enum AgeGroups
{
    Young,
    Old
}
