using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Poker pot.
/// </summary>
public class PokerPot
{
    #region Constructor

    /// <summary>
    /// Initializes a new instance of the <see cref="PokerPot"/> class.
    /// </summary>
    public PokerPot(int minimumBet)
    {
        this.minimumBet = minimumBet;
    }

    #endregion

    #region Private Fields

    private List<PokerPlayer> players = new List<PokerPlayer>();

    private int minimumBet;

    #endregion

    #region Public Properties

    /// <summary>
    /// Gets the amount.
    /// </summary>
    /// <value>The amount.</value>
    public int Amount { get; private set; }

    #endregion

    #region Public Methods

    /// <summary>
    /// Puts money in the pot.
    /// </summary>
    /// <param name="amount">Amount.</param>
    public void PutMoneyIn(int amount, PokerPlayer player)
    {
        Amount += amount;

        // Records each contributor once; the list drives the payout and is cleared after each
        // hand.
        if(!players.Contains(player))
        {
            players.Add(player);
        }
    }

    /// <summary>
    /// Calculates the winnings.
    /// </summary>
    public void CalculateWinnings()
    {
        // Eliminated players are excluded too, even though their chips remain in the pot.
        List<PokerPlayer> remaining = players.FindAll(p => !p.HasLost && !p.HasFolded);

        if(remaining.Count > 1)
        {
            SplitWinings();
        }
        else
        {
            // Expects at least one contributor still in the hand; an empty list throws here.
            PokerPlayer winner = remaining[0];
            winner.Win(Amount);
            Amount = 0;
        }

        players.Clear();
    }
    #endregion

    #region Private Methods

	/// <summary>
	/// Splits the winings.
	/// </summary>
	private void SplitWinings()
    {
		// Orders contributors by total stake so each distinct stake level can form a side pot.
		players.Sort((p1, p2) => p1.CurrentBet - p2.CurrentBet);
        
		List<List<PokerPlayer>> layers = new List<List<PokerPlayer>>();

		int currentBet = 0;
		for (int i = 0; i < players.Count; i++)
        {
            if (players[i].CurrentBet != currentBet)
            {
                currentBet = players[i].CurrentBet;

                List<PokerPlayer> newList = new List<PokerPlayer>();
                layers.Add(newList);

                // Each layer holds everyone who staked at least this level, e.g. stakes 100, 100,
                // 300 give layers {all three} and {the 300 player}.
                for (int j = i; j < players.Count; j++)
                {
                    layers[layers.Count - 1].Add(players[j]);
                }
            }
		}

		int lastCount = 0;
		int lastRemainer = 0;
		for (int i = 0; i < layers.Count; i++)
        {
			List<PokerPlayer> layer = layers[i];

			// A layer is worth the stake increment times its members plus any chips not paid out
			// at the layer below, e.g. (300-100)*1.
			int totalWin = (layer[0].CurrentBet - lastCount) * layer.Count + lastRemainer;

			//The top bet doesn't have anyone to match it, always return to player
			if (i == layers.Count - 1)
			{
				// The top layer takes whatever is left, so rounding leftovers from lower layers
				// are paid out.
				totalWin = Amount;
			}

			int winnings = SplitWinnings(layer, totalWin);

            Amount -= winnings;

			lastCount = layer[0].CurrentBet;
			// Chips lost to rounding down carry into the next layer.
			lastRemainer = totalWin - winnings;
		}
    }

    /// <summary>
    /// Splits the winnings.
    /// </summary>
    /// <returns>The winnings.</returns>
    /// <param name="layer">List.</param>
    private int SplitWinnings(List<PokerPlayer> layer, int moneyToWin)
    {
        List<PokerPlayer> remaining = layer.FindAll(p => !p.HasLost && !p.HasFolded);

        // Sorting ascending by hand comparison puts the best hand last; every hand equal to it
        // shares the layer.
        remaining.Sort((p1, p2) => p1.Hand.CompareHand(p2.Hand));

        List<PokerPlayer> players = remaining.FindAll(p => p.Hand.CompareHand(remaining[remaining.Count - 1].Hand) == 0);

        int splitWin = (moneyToWin / players.Count);

        //Must be a multiple of the minimum bet
        splitWin /= minimumBet;
        // Rounds down to the minimum bet, e.g. 250 split 2 with minimum 50 gives 100 each and 50
        // left over.
        splitWin *= minimumBet;

		// Folded or lost players can still appear in a layer; if none remain, division by zero
		// occurs before this point.
		if (splitWin == 0)
		{
			return 0;
		}
        
        int total = 0;
        foreach (var player in players)
        {
            player.Win(splitWin);
            total += splitWin;
        }

		return total;
    }
    #endregion
}
