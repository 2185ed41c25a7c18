/// <summary>
/// The last action of a poker player; None when it has not acted yet.
/// </summary>
public enum PokerActions
{
    None,
    Check,
    Call,
    Bet,
    Raise,
    AllIn,
    Fold,
    ShowHand,
    Win
}
