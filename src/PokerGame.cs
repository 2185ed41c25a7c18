/*
 * Runs a four-seat poker table: one human player and three AI players, with a shared deck,
 * community cards, a pot and the current bet. A hand proceeds as ResetTheDeck,
 * BetAnteForAllPlayers, DealHoleCards, then alternating betting (DoBettingForNextPlayer until it
 * returns false) and DealCommunityCards until that returns false, and finally ShowHands and
 * SplitWinnings. The bettingPlayers queue holds who still has to act this round. Dealing refills
 * it with every player who has not lost, folded or gone all-in.
 */
using System.Collections.Generic;
using UnityEngine;

public class PokerGame
{	
	//Private Fields
	private List<PokerCard> deck = new List<PokerCard>();
	
	private List<PokerPlayer> bettingPlayers = new List<PokerPlayer>();
	
	private int limit;
	
	//Public Properties
	public List<PokerPlayer> Players { get; private set; }
	
	public PokerPlayerHuman HumanPlayer { get; private set; }
	
	public List<PokerCard> CommunityCards { get; private set; }
	
	/// <summary>
	/// Players who have lost, folded or gone all-in never block equalization.
	/// </summary>
	public bool BetsAreEqualized
	{
		get
		{
			foreach (PokerPlayer player in Players)
			{
				if (!player.HasLost &&
				    !player.HasFolded &&
				    !player.IsAllIn &&
				    player.CurrentBet != this.CurrentBet)
					return false;
			}
			return true;
		}
	}
	
	public int MinimumBet { get; private set; }
	
	public PokerPot Pot { get; private set; }
	
	public int CurrentBet { get; set; }

	public int NumPlayersLeft
	{
		get
		{
			int playersLeft = 0;
			foreach (PokerPlayer player in Players)
			{
				if (player.HasFolded || player.HasLost)
					continue;
				playersLeft++;
			}
			return playersLeft;
		}
	}
	
	public int NumPlayersThatCanBet
	{
		get
		{
			int playersCanBet = 0;
			foreach (PokerPlayer player in Players)
			{
				if (player.HasFolded || player.HasLost || player.IsAllIn)
					continue;
				playersCanBet++;
			}
			return playersCanBet;
		}
	}
	
	public PokerPlayer BettingPlayer { get; private set; }

	public PokerGame(int limit, int minimumBet)
	{
		this.limit = limit;
		this.MinimumBet = minimumBet;
		
		this.Pot = new PokerPot(minimumBet);
		this.CommunityCards = new List<PokerCard>();
		this.InitializePlayers(limit);
	}
	
	//Public Methods
	public void ResetTheDeck()
	{
		this.ResetBettingPlayers();
		this.CommunityCards.Clear();
		
		foreach (PokerPlayer player in Players)
			player.ClearHand();

		deck.Clear();
		
		// Ranks 0 to 12 in each of four suits give the 52 cards of a standard deck.
		for (int count = 0; count < 13; count++)
		{
			deck.Add(new PokerCard(PokerCardSuits.Clubs, (PokerCardRanks)count));
			deck.Add(new PokerCard(PokerCardSuits.Diamonds, (PokerCardRanks)count));
			deck.Add(new PokerCard(PokerCardSuits.Hearts, (PokerCardRanks)count));
			deck.Add(new PokerCard(PokerCardSuits.Spades, (PokerCardRanks)count));
		}
	}
	
	public void BetAnteForAllPlayers()
	{
		// The table bet rises by one minimum bet before the players ante.
		CurrentBet += MinimumBet;
		foreach (PokerPlayer player in Players)
		{
			if (!player.HasLost)
			{
				player.BetAnte();
			}
		}
	}
	
	public void DealHoleCards()
	{
		foreach (PokerPlayer player in Players)
		{
			if (player.HasLost) continue;
			// PopRandomItem takes the card out of the deck, so the same card is never dealt twice
			// in a hand.
			player.Hand.DealCard(deck.PopRandomItem());
			player.Hand.DealCard(deck.PopRandomItem());
		}
		this.ResetBettingPlayers();
	}
	
	public bool DealCommunityCards()
	{
		this.ResetBettingPlayers();
		
		if (CommunityCards.Count == 5)
			return false;
		
		int deal = 1;
		// First call deals the flop of 3 cards, and later calls deal one card each; counts go
		// 0→3→4→5, and at 5 the method returns false.
		if (CommunityCards.Count == 0)
			deal = 3;

		for (int i = 0; i < deal; i++)
			CommunityCards.Add(deck.PopRandomItem());

		foreach (PokerPlayer player in Players)
		{
			if (!player.HasLost)
			{
				player.Hand.UpdateHand();
			}
		}
		
		return true;
	}
	
	public void DealTestCommunityCards(List<PokerCard> communityCards)
	{
		this.ResetBettingPlayers();
		this.CommunityCards.Clear();
		this.CommunityCards.AddRange(communityCards);
		
		foreach (PokerPlayer player in Players)
		{
			if (!player.HasLost)
			{
				player.Hand.UpdateHand();
			}
		}
	}
			
	/// <summary>
	/// Starts the next eligible player's turn. It returns true while a player is still betting or
	/// one was just started, and false when the round is over.
	/// </summary>
	public bool DoBettingForNextPlayer()
	{
		//retuns false if betting round is over
		
		//   only 0 or 1 players left not lost or folded
		if (NumPlayersLeft < 2)
			return false;
		//   betting player is in the middle of betting
		if (BettingPlayer != null && BettingPlayer.IsBetting)
			return true;
		// An empty queue with equal bets ends the round; an empty queue with unequal bets refills
		// it so players respond to the raise.
		if (bettingPlayers.Count == 0 && BetsAreEqualized)
			return false;
		//   if no one to bet for then refresh the players
		if (bettingPlayers.Count == 0)
		{
			this.ResetBettingPlayers();
			//if there is still no one to bet for, break
			if (bettingPlayers.Count == 0)
				return false;
		}
		
		//this will make sure not to include players that are all in
		do
		{
			// Players who folded or went all-in after being queued are skipped.
			BettingPlayer = bettingPlayers.PopItemAt(0);
		} while (BettingPlayer.HasFolded || BettingPlayer.HasLost || BettingPlayer.IsAllIn);
		BettingPlayer.StartBetting();
		
		return true;
	}
	
	public void PutInPot(int moneyToBet, PokerPlayer player)
	{
		// The table bet only ever rises to the highest bet any player has made.
		if (player.CurrentBet > CurrentBet)
		{
			CurrentBet = player.CurrentBet;
		}
		
		Pot.PutMoneyIn(moneyToBet, player);
	}
	
	public void ShowHands()
	{
		List<PokerPlayer> players = Players.FindAll(p => !p.HasLost && !p.HasFolded);
		foreach (PokerPlayer player in players)
			player.ShowHand();
	}
	
	public void SplitWinnings()
	{
		Pot.CalculateWinnings();
		
		this.CurrentBet = 0; //for notification purposes
	}
		
	//Private Methods
	private void InitializePlayers(int limit)
	{
		Players = new List<PokerPlayer>();
		
		HumanPlayer = new PokerPlayerHuman(this, limit);
		Players.Add(HumanPlayer);
		
		Players.Add(new PokerPlayerAI(this, limit, PokerAIPlayers.Player2));
		Players.Add(new PokerPlayerAI(this, limit, PokerAIPlayers.Boss));
		Players.Add(new PokerPlayerAI(this, limit, PokerAIPlayers.Player4));
	}
	
	private void ClearHands()
	{
		foreach (PokerPlayer player in Players)
			player.ClearHand();
	}
	
	private void ResetBettingPlayers()
	{
		BettingPlayer = null;
		bettingPlayers.Clear();
		// Order follows Players, so the human player always acts first in a refreshed round.
		bettingPlayers.AddRange(Players.FindAll(p => !p.HasLost && !p.HasFolded && !p.IsAllIn));
	}
}
