/// <summary>
/// Parsed by name from the unit1..unit3 columns of the climax assault sheet; an empty column leaves
/// None, which no placed unit matches. Text keys are "Climax" plus the name plus "Description".
/// </summary>
public enum AssaultUnits
{
    None,
    TeamLead,
    Assault,
    Breacher,
    Sniper,
    WaterAssault,
    ArmoredVehicle
}
