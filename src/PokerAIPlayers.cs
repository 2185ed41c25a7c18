/// <summary>
/// The computer players. Their names are the texts "PokerPlayerName" + the value; the human is 1.
/// </summary>
public enum PokerAIPlayers
{
    Player2 = 2,
    Boss = 3,
    Player4 = 4
}
