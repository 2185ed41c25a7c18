using UnityEngine;
using System;

/// <summary>
/// Base class for any poker player
/// </summary>
public class PokerPlayer
{
    #region Constructor

    /// <summary>
    /// Initializes a new instance of the <see cref="PokerPlayer"/> class.
    /// </summary>
    /// <param name="game">Game.</param>
    /// <param name="money">Money.</param>
    public PokerPlayer(PokerGame game, int money)
    {
        // Each player holds its own hand object bound to the same game, so hands are never shared
        // between seats.
        Game = game;
        Money = money;
        Hand = new PlayerPokerHand(game);
    }

    #endregion

    #region Events

    /// <summary>
    /// Occurs when on action.
    /// </summary>
    public event Action OnAction;

    /// <summary>
    /// Gets the name.
    /// </summary>
    /// <value>The name.</value>
    public virtual string Name { get; private set; }

    /// <summary>
    /// Gets the money.
    /// </summary>
    /// <value>The money.</value>
    public int Money { get; private set; }

    /// <summary>
    /// Gets the is all in.
    /// </summary>
    public bool IsAllIn { get; private set; }

    /// <summary>
    /// Hand.
    /// </summary>
    /// <value>The hand.</value>
    public PlayerPokerHand Hand { get; private set; }

    /// <summary>
    /// Gets or sets a value indicating whether this instance has lost.
    /// </summary>
    /// <value><c>true</c> if this instance has lost; otherwise, <c>false</c>.</value>
    public bool HasLost { get; set; }

    /// <summary>
    /// Gets a value indicating whether this instance has folded.
    /// </summary>
    /// <value><c>true</c> if this instance has folded; otherwise, <c>false</c>.</value>
    public bool HasFolded { get; private set; }

    /// <summary>
    /// Current bet for this round
    /// </summary>
    /// <value>The current bet.</value>
    public int CurrentBet { get; private set; }

    /// <summary>
    /// Gets a value indicating whether this instance can check.
    /// </summary>
    /// <value><c>true</c> if this instance can check; otherwise, <c>false</c>.</value>
    protected bool CanCheck
    {
        get
        {
            // True when this player has already matched the table's bet, e.g. both at 200, so no
            // money is owed.
            return Game.CurrentBet == CurrentBet;
        }
    }

    /// <summary>
    /// Gets a value indicating whether this instance can call.
    /// </summary>
    /// <value><c>true</c> if this instance can call; otherwise, <c>false</c>.</value>
    protected bool CanCall
    {
        get
        {
            // The call cost is the difference to the table bet; with 300 owed and 250 left this is
            // false and only all-in remains.
            return Money >= Game.CurrentBet - CurrentBet;
        }
    }

    /// <summary>
    /// Last action.
    /// </summary>
    /// <value>The last action.</value>
    public PokerActions LastAction { get; private set; }

    /// <summary>
    /// Last bet added.
    /// </summary>
    /// <value>The last bet.</value>
    public int LastBetAmount { get; private set; }

    /// <summary>
    /// Last win amount.
    /// </summary>
    /// <value>The last win amount.</value>
    public int LastWinAmount { get; private set; }

    /// <summary>
    /// Gets a value indicating whether this instance is betting.
    /// </summary>
    /// <value><c>true</c> if this instance is betting; otherwise, <c>false</c>.</value>
    public bool IsBetting { get; private set; }

    /// <summary>
    /// Game.
    /// </summary>
    /// <value>The game.</value>
    protected PokerGame Game { get; private set; }

    #endregion

    #region Public Methods

    /// <summary>
    /// Clears the hand.
    /// </summary>
    public virtual void ClearHand()
    {
        Hand.Clear();

        HasFolded = false;
        LastAction = PokerActions.None;
        CurrentBet = 0;

        LastWinAmount = 0;

        // A player who cannot cover the minimum bet is marked lost at the start of the next hand;
        // the flag is never cleared here.
        if(Money < Game.MinimumBet)
        {
            HasLost = true;
        }
    }

    /// <summary>
    /// Starts the betting.
    /// </summary>
    public void StartBetting()
    {
        IsBetting = true;

        // Subclasses choose an action synchronously inside DoBetting, so the action is already
        // recorded when OnAction fires.
        DoBetting();

        // Throws if nobody has subscribed, since the event is invoked without a null check.
        OnAction();
    }

    /// <summary>
    /// Does the betting.
    /// </summary>
    protected virtual void DoBetting()
    {
    }

    /// <summary>
    /// Adds the money to the pot
    /// </summary>
    /// <param name="amount">Amount.</param>
    public void PutMoneyInPot(int amount)
    {
        // CurrentBet accumulates every chip put in this hand, including blinds, and the pot split
        // relies on it as the player's total stake.
        CurrentBet += amount;
        Money -= amount;

        // Any payment that empties the stack turns into all-in and overrides the action set by
        // Bet, Raise or Call.
        if(Money == 0)
        {
            IsAllIn = true;
            LastAction = PokerActions.AllIn;
        }

        Game.PutInPot(amount, this);
    }

    /// <summary>
    /// Bet the specified amount.
    /// </summary>
    /// <param name="amount">Amount.</param>
    public void Bet(int amount)
    {
        LastAction = PokerActions.Bet;
        LastBetAmount = amount;

        PutMoneyInPot(amount);
        IsBetting = false;
    }

    /// <summary>
    /// Raise the specified amount.
    /// </summary>
    /// <param name="amount">Amount.</param>
    public void Raise(int amount)
    {
        // A raise first pays what is owed and then adds the raise on top, e.g. table 400, own 100,
        // raise 200 pays 500.
        int callAmount = Game.CurrentBet - CurrentBet;

        LastBetAmount = amount;
        LastAction = PokerActions.Raise;

        PutMoneyInPot(callAmount + amount);
        IsBetting = false;
    }

    /// <summary>
    /// Add all money to the pot.
    /// </summary>
    public void AllIn()
    {
        PutMoneyInPot(Money);
        IsBetting = false;
    }

    /// <summary>
    /// Adds a blind
    /// </summary>
    public void BetAnte()
    {
        // Posts the blind without changing LastAction or IsBetting, so it does not count as a
        // turn.
        PutMoneyInPot(Game.MinimumBet);
    }

    /// <summary>
    /// Check this instance.
    /// </summary>
    public void Check()
    {
        LastAction = PokerActions.Check;

        IsBetting = false;
    }

    /// <summary>
    /// Call this instance.
    /// </summary>
    public void Call()
    {
        int callAmount = Game.CurrentBet - CurrentBet;

        LastAction = PokerActions.Call;
        PutMoneyInPot(callAmount);

        IsBetting = false;
    }

    /// <summary>
    /// Fold this instance.
    /// </summary>
    public void Fold()
    {
        HasFolded = true;
        LastAction = PokerActions.Fold;

        IsBetting = false;
    }

    /// <summary>
    /// Shows the hand.
    /// </summary>
    public void ShowHand()
    {
        LastAction = PokerActions.ShowHand;
    }

    /// <summary>
    /// Win the specified amount.
    /// </summary>
    /// <param name="amount">Amount.</param>
    public void Win(int amount)
    {
        Money += amount;
        LastAction = PokerActions.Win;
        // Accumulates because one player can collect from several side-pot layers in the same
        // hand.
        LastWinAmount += amount;
        // Winning anything restores the stack, so the all-in flag is dropped.
        IsAllIn = false;
    }

    #endregion
}
