/*
 * An immutable card with a suit and a rank. It provides two static comparison functions for
 * sorting and a short text form built from the suit name and a rank symbol.
 */
using UnityEngine;

public class PokerCard
{
	public PokerCard(PokerCardSuits suit, PokerCardRanks rank)
	{
		this.Suit = suit;
		this.Rank = rank;
	}
	
	public PokerCardSuits Suit { get; private set; }
	public PokerCardRanks Rank { get; private set; }
	
	public int RankNumber { get { return (int)Rank; } }
	
	public static int GenericComparison(PokerCard card1, PokerCard card2)
	{
		if (card1.Rank == card2.Rank)
		{
			// Ties on rank are broken by the suit's enum order, so two distinct cards never
			// compare as equal.
			return (int)card1.Suit - (int)card2.Suit;
		}
		return (int)card1.Rank - (int)card2.Rank;
	}
	
	public static int RankComparison(PokerCard card1, PokerCard card2)
	{
		// Rank only, so cards of the same rank but different suits return 0.
		return (int)card1.Rank - (int)card2.Rank;
	}

	public override string ToString()
	{
		return Suit + " " + Rank.GetShortText();
	}
}

public static class PokerCardRankExtensions
{
	public static string GetShortText(this PokerCardRanks rank)
	{
		switch (rank)
		{
			case PokerCardRanks.Two:
			case PokerCardRanks.Three:
			case PokerCardRanks.Four:
			case PokerCardRanks.Five:
			case PokerCardRanks.Six:
			case PokerCardRanks.Seven:
			case PokerCardRanks.Eight:
			case PokerCardRanks.Nine:
			case PokerCardRanks.Ten:
				// The enum value plus 2 gives the face value, so enum value 0 gives "2" and value
				// 8 gives "10".
				return ((int)rank + 2).ToString();
			case PokerCardRanks.Joker:
				return "J";
			case PokerCardRanks.Queen:
				return "Q";
			case PokerCardRanks.King:
				return "K";
			case PokerCardRanks.Ace:
				return "A";
			default:
				// Any rank value not listed above throws rather than returning text.
				throw new System.ApplicationException("Invalid rank: " + rank);
		}
	}
}
