/// <summary>
/// The music player of the era, as Jack.CurrentPlayer reports it by day.
/// </summary>
public enum MusicPlayers
{
    Vinyl,
    Cassette,
    CD
}
