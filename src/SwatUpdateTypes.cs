/// <summary>
/// The SWAT upgrades offered by City Hall.
/// </summary>
public enum SwatUpdateTypes
{
    Effectiveness,
    Endurance
}
