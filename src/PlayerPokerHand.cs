/*
 * Holds one player's hole cards and recomputes the best hand after every change, using those cards
 * together with the game's community cards. Comparisons between players are passed on to
 * PokerHand.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayerPokerHand
{
	public PlayerPokerHand(PokerGame game)
	{
		this.game = game;
		this.HoleCards = new List<PokerCard>();
	}

	public List<PokerCard> HoleCards
	{
		get;
		private set;
	}
	
	public PokerHand BestHand
	{
		get;
		private set;
	}
	
	private PokerGame game;
	
	public void DealCard(PokerCard card)
	{
		HoleCards.Add(card);
		
		UpdateHand();
	}
	
	public void Clear()
	{
		HoleCards.Clear();
		UpdateHand();
	}
	
	public void UpdateHand()
	{
		// Reads game.CommunityCards, so it must be called again whenever those change; PokerGame
		// does this after dealing community cards.
		BestHand = PokerHand.CreateBestHand(HoleCards, game.CommunityCards);
	}

	public int CompareHand(PlayerPokerHand anotherHand)
	{
		return BestHand.CompareHand(anotherHand.BestHand);
	}
}
