/// <summary>
/// Parsed by name from the "preset" column of the vinyl sheet: the player whose starting library
/// holds the record. None (no preset) is the default.
/// </summary>
public enum MusicPreset
{
    None,
    Vinyl,
    Cassette,
    CD
}
