/// <summary>
/// Parsed by name from the "type" column of the gang torture sheet; the name also keys the texts
/// "Torture{name}" and "Torture{name}Description" and the clip Sounds/Tortures/{name}.
/// </summary>
public enum GangTortureTypes
{
    Slapping,
    ColdWater,
    SleepDeprivation,
    Beating,
    Electroshock
}
