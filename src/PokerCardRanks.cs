/// <summary>
/// Card ranks from the lowest. The values are cast from and used as indexes 0..12, so Two is 0 and Ace is 12.
/// Joker stands for the jack.
/// </summary>
public enum PokerCardRanks
{
    Two,
    Three,
    Four,
    Five,
    Six,
    Seven,
    Eight,
    Nine,
    Ten,
    Joker,
    Queen,
    King,
    Ace
}
