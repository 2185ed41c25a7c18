/// <summary>
/// Parsed by name from the "type" column of the weather sheet; None is a clear day.
/// </summary>
public enum WeatherTypes
{
    None,
    Rain,
    Snow
}
