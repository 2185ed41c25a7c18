/// <summary>
/// Card suits; cast from 0..3 and used as indexes of the suit images.
/// </summary>
public enum PokerCardSuits
{
    Clubs,
    Diamonds,
    Hearts,
    Spades
}
