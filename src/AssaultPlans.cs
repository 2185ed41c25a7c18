/// <summary>
/// The two sides of the climax assault; parsed by name from the id prefix of the climax assault
/// sheet (e.g. "SlaughterHouse_3").
/// </summary>
public enum AssaultPlans
{
    SlaughterHouse,
    CityHall
}
