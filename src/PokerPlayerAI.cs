/*
 * Chooses a betting action for a computer-controlled player each time the base StartBetting calls
 * DoBetting. Identity selects one of three play styles; any other identity takes no action at all.
 * Between its turns the player records the pot amount and the community card count. It uses them
 * to tell when a new betting round has begun and how much others have added since. All thresholds
 * and bet sizes are randomized on every read.
 */
using UnityEngine;

/// <summary>
/// Poker player A I.
/// </summary>
public class PokerPlayerAI : PokerPlayer
{
    #region Constructor

    /// <summary>
    /// Initializes a new instance of the <see cref="PokerPlayerAI"/> class.
    /// </summary>
    /// <param name="game">Game.</param>
    /// <param name="money">Money.</param>
    /// <param name="identity">Identity.</param>
    public PokerPlayerAI(PokerGame game, int money, PokerAIPlayers identity) : base(game, money)
    {
        // Identity selects both the play style in DoBetting and the localized name key.
        Identity = identity;
    }

    #endregion

    #region Private Fields

    /// <summary>
    /// Base values that the matching properties scale by a random 0.8 to 1.2 on every read.
    /// </summary>
    private const int highPotValue = 4000;
    private const int averageBetValue = 1000;
    private const int highBetValue = 2000;

    /// <summary>
    /// Pot amount at the end of this player's last turn, or at the start of the hand. Play and
    /// DoScaryPants use it to measure how much the pot has grown since.
    /// </summary>
    private int lastPotAmount;
    /// <summary>
    /// This is 0 on the player's first turn in a betting round. DoRaise bets only when it is 0, and
    /// DoReRaise only when it is 1 or less.
    /// </summary>
    private int numPlaysThisRound;
    /// <summary>
    /// Starts at -1, which no card count can equal, so the first turn of each hand counts as a new
    /// round.
    /// </summary>
    private int lastCommunityCount = -1;

    #endregion

    #region Public Properties

    /// <summary>
    /// Gets the name.
    /// </summary>
    /// <value>The name.</value>
    public override string Name
    {
        get
        {
            return TextDatabase.GetLocalizedText("PokerPlayerName" + (int)Identity);
        }
    }

    /// <summary>
    /// Gets the identity.
    /// </summary>
    /// <value>The identity.</value>
    public PokerAIPlayers Identity { get; private set; }

    /// <summary>
    /// Gets the high pot value.
    /// </summary>
    /// <value>The high pot value.</value>
    public int HighPotValue
    {
        get
        {
            // Each read draws a new factor, giving a value from 3200 to 4800, so two reads in one
            // decision can differ.
            return Mathf.RoundToInt(highPotValue * Random.Range(0.8f, 1.2f));
        }
    }

    /// <summary>
    /// Gets the average bet value.
    /// </summary>
    /// <value>The average bet value.</value>
    public int AverageBetValue
    {
        get
        {
            return Mathf.RoundToInt(averageBetValue * Random.Range(0.8f, 1.2f));
        }
    }

    /// <summary>
    /// Gets the high bet value.
    /// </summary>
    /// <value>The high bet value.</value>
    public int HighBetValue
    {
		get
		{
            return Mathf.RoundToInt(highBetValue * Random.Range(0.8f, 1.2f));
		}
    }

    #endregion

    #region Public Methods   
    /// <summary>
    /// Clears the hand.
    /// </summary>
    public override void ClearHand()
    {
        base.ClearHand();

        // Reset per hand; the pot is sampled after the base reset so growth is measured from this
        // point.
        lastCommunityCount = -1;
        lastPotAmount = Game.Pot.Amount;
        numPlaysThisRound = 0;
    }
    #endregion

    #region Private Methods

    /// <response caption="Do betting">Do betting</response>
    protected override void DoBetting()
    {
        if(NewRound)
        {
            numPlaysThisRound = 0;
        }
        else
        {
            numPlaysThisRound++;
        }
        switch(Identity)
        {
            case PokerAIPlayers.Player2:
                DoScaryPants();
                break;
            case PokerAIPlayers.Boss:
                DoBoss();
                break;
            case PokerAIPlayers.Player4:
                DoStupid();
                break;
            default:
                break;
        }

        // These are recorded after this player has acted, so the pot growth measured on its next
        // turn excludes its own money.
        lastPotAmount = Game.Pot.Amount;
        lastCommunityCount = Game.CommunityCards.Count;
    }

    /// <summary>
    /// Gets a value indicating whether this <see cref="PokerPlayerAI"/> is new round.
    /// </summary>
    /// <value><c>true</c> if new round; otherwise, <c>false</c>.</value>
    private bool NewRound
    {
        get
        {
            return !(Game.CommunityCards.Count == lastCommunityCount);
        }
    }

    /// <response caption="Do scary pants">Do scary pants</response>
    private void DoScaryPants()
    {
        foreach(var player in Game.Players)
        {
            if(player == this)
            {
                continue;
            }

            // Folds if any other player's last action put money in and either that bet exceeded
            // about 1000 or the pot exceeds about 4000.
            if(player.LastAction == PokerActions.Bet || player.LastAction == PokerActions.Raise || player.LastAction == PokerActions.AllIn)
            {
                if(player.LastBetAmount > AverageBetValue)
                {
                    Fold();
                    return;
                }
                if(Game.Pot.Amount > HighPotValue)
                {
                    Fold();
                    return;
                }
            }
        }
        // Also folds if the pot grew by more than about 2000 since this player's previous turn.
        if(Game.Pot.Amount - lastPotAmount > HighBetValue)
        {
            Fold();
            return;
        }

        // Random.Range with integers excludes the maximum, so values run 0..99. Above 90 gives 9
        // chances in 100 to fold, and above 50 gives 49 chances in 100.
        if(Random.Range(0, 100) > 90)
        {
            Fold();
            return;
        }
        
        if(Random.Range(0,100) > 50)
        {
            Play();
        }
        else
        {
            PlayNoBets();
        }
    }

    /// <response caption="Do stupid">Do stupid</response>
    private void DoStupid()
    {
        if(Random.Range(0, 100) > 90)
        {
            Fold();
            return;
        }
        else
        {
            Play();
        }
    }

    /// <response caption="Do boss">Do boss</response>
    private void DoBoss()
    {
        // The hole card rank numbers are summed and compared against 22 and 18 in both branches
        // below.
        int total = Hand.HoleCards[0].RankNumber + Hand.HoleCards[1].RankNumber;
        bool sameSuit = Hand.HoleCards[0].Suit == Hand.HoleCards[1].Suit;
        PokerHandTypes ourHandType = Hand.BestHand.Type;
        // With no community cards, only the hole cards decide. Each 'Random.Range(0, 100) > 30'
        // test succeeds 69 times in 100.
        if(Game.CommunityCards.Count == 0)
        {
            if(total >= 22 && Random.Range(0, 100) > 30)
            {
                DoReRaise(1);
            }
            else if(total >= 18 && Random.Range(0, 100) > 30)
            {
                DoRaise(1);
            }
            else if(!sameSuit && ourHandType == PokerHandTypes.NoPair)
            {
                PlaySafe();
            }
            else
            {
                Play();
            }
        }
        else if(ourHandType >= PokerHandTypes.Flush)
        {
            // These comparisons rely on the declared order of PokerHandTypes. A hand type at or
            // above Flush always re-raises at the top bet band.
            DoReRaise(3);
        }
        else if(ourHandType >= PokerHandTypes.TwoPairs && Random.Range(0, 100) > 30)
        {
            DoReRaise(2);
        }
        else if(total >= 22 && Random.Range(0,100) > 50)
        {
            DoReRaise(1);
        }
        else if(total >= 18)
        {
            // A high hole-card sum in a large pot still checks or folds unless the hand holds at
            // least one pair.
            if(Game.Pot.Amount > HighPotValue)
            {
                if(ourHandType >= PokerHandTypes.OnePair)
                {
                    Play();
                }
                else
                {
                    PlaySafe();
                }
            }
            else
            {
                Play();
            }
        }
        else if(!sameSuit || Game.Pot.Amount > HighPotValue)
        {
            PlaySafe();
        }
        else
        {
            Play();
        }
    }

    /// <response caption="Play safe">Play safe</response>
    private void PlaySafe()
    {
        // Never puts money in; it only checks or folds.
        if(CanCheck)
        {
            Check();
        }
        else
        {
            Fold();
        }
    }
    /// <response caption="Play no bets">Play no bets</response>
    private void PlayNoBets()
    {
        // Checks, calls, or goes all in with whatever is left. With no money left, none of the
        // branches runs.
        if(CanCheck)
        {
            Check();
        }
        else if(CanCall)
        {
            Call();
        }
        else if(Money > 0)
        {
            AllIn();
        }
    }

    /// <response caption="play">play</response>
    private void Play()
    {
        // Raises only on the first turn of a round, when the pot grew by at most about 1000 since
        // the last turn and is at most about 4000, and then only 49 times in 100.
        if(numPlaysThisRound == 0 && Game.Pot.Amount - lastPotAmount <= AverageBetValue && Game.Pot.Amount <= HighPotValue && Random.Range(0, 100) > 50)
        {
            DoRaise(1);
        }
        else if(CanCheck)
        {
            Check();
        }
        else if(CanCall)
        {
            Call();
        }
        else if(Money > 0)
        {
            AllIn();
        }
    }

    /// <response caption="Do raise">Do raise</response>
    private void DoRaise(int value)
    {
        int callAmount = Game.CurrentBet - CurrentBet;
        int newBet = GetBetAmount(value);

        // Example: MinimumBet 50 and a draw of 6 give 300. With 300 money and 100 to call, the bet
        // is capped at 200. Since 200 > 100, Raise puts in 300, which leaves the player all in.
        newBet = Mathf.Min(newBet, Money - callAmount);

        if(newBet <= callAmount)
        {
            PlayNoBets();
            return;
        }

        if(numPlaysThisRound == 0)
        {
            // When behind the table's bet, Raise adds the call amount on top of newBet; otherwise
            // Bet puts in newBet alone.
            if(CurrentBet < Game.CurrentBet)
            {
                Raise(newBet);
            }
            else
            {
                Bet(newBet);
            }
        }
        else
        {
            // Later turns in the same round go to Play. Since numPlaysThisRound is above 0 there,
            // Play only checks, calls or goes all in.
            Play();
        }
    }

    /// <response caption="Do re-raise">Do re-raise</response>
    private void DoReRaise(int value)
    {
        int callAmount = Game.CurrentBet - CurrentBet;
        int newBet = GetBetAmount(value);

        newBet = Mathf.Min(newBet, Money - callAmount);

        if(newBet <= callAmount)
        {
            PlayNoBets();
            return;
        }

        // Unlike DoRaise, a re-raise is also allowed on the second turn within a round.
        if(numPlaysThisRound <= 1)
        {
            if(CurrentBet < Game.CurrentBet)
            {
                Raise(newBet);
            }
            else
            {
                Bet(newBet);
            }
        }
        else
        {
            Play();
        }
    }

    /// <response caption="Get bet amount">Get bet amount</response>
    private int GetBetAmount(int value)
    {
        // With integers the maximum is excluded, so the bands are 1–9, 10–19 and 20–29 times
        // MinimumBet. Any value other than 1 or 2 uses the top band.
        if(value == 1)
        {
            return Random.Range(1, 10) * Game.MinimumBet; 
        }
        else if(value == 2)
        {
            return Random.Range(10, 20) * Game.MinimumBet;
        }
        else
        {
            return Random.Range(20, 30) * Game.MinimumBet;
        }
    }
    #endregion
}
