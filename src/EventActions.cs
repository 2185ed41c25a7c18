/// <summary>
/// What Jack did about a special event; parsed by name from the "action" column of the newspaper
/// sheet. None means nothing happened.
/// </summary>
public enum EventActions
{
    None,
    ObeyedCityHall,
    BlamedMafia,
    BlamedCityHall,
    BlamedOfficer
}
