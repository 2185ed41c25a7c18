/// <summary>
/// Requests the chief can send to City Hall; see CityHallRequestTypesExtenstions.
/// </summary>
public enum CityHallRequestTypes
{
    NewOfficer,
    NewDetective,
    SwatUpgrade,
    SalaryIncrease
}
