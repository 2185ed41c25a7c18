/// <summary>
/// Where a pair of glasses stands in the shop window, as GlassesItem moves it.
/// </summary>
public enum GlassesLocation
{
    Left,
    Center,
    Right
}
