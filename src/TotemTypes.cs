/// <summary>
/// The totem bought for a special event's hearing; None means none was bought.
/// </summary>
public enum TotemTypes
{
    None,
    BlameOfficer,
    BlameMafia
}
