/// <summary>
/// Hand types, rising with strength: hands are compared by their type's value first.
/// </summary>
public enum PokerHandTypes
{
    NoPair,
    OnePair,
    TwoPairs,
    ThreeOfAKind,
    Straight,
    Flush,
    FullHouse,
    FourOfAKind,
    StraightFlush
}
