/// <summary>
/// The evidence pictured on a totem; parsed by name from the totem icon columns of the special
/// event sheet. None means no icon.
/// </summary>
public enum TotemIcons
{
    None,
    Letter,
    Cassette,
    Note,
    Recording,
    Documents,
    Testimony
}
