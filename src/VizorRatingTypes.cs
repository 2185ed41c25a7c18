/// <summary>
/// Whose standing a VizorRating shows.
/// </summary>
public enum VizorRatingTypes
{
    CityHall,
    Mafia,
    PoliceStation
}
