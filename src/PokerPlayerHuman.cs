/// <summary>
/// Poker player whose display name comes from the localized entry "PokerPlayerName1".
/// </summary>
public class PokerPlayerHuman : PokerPlayer
{
	public PokerPlayerHuman(PokerGame game, int money) : base(game, money)
	{
	}

	public override string Name
	{
		get
		{
			return TextDatabase.GetLocalizedText("PokerPlayerName1");
		}
	}
}
