/// <summary>
/// Parsed by name from the "gender" column of the employee and gang sheets.
/// </summary>
public enum GenderTypes
{
    Male,
    Female
}
