/// <summary>
/// Parsed by name from the "type" column of the credits sheet; Normal (no column) is a plain line.
/// </summary>
public enum CreditsFormats
{
    Normal,
    Small,
    Bold
}
