/*
 * Shows one poker player's name, money and most recent action. Awake collects the seven action
 * roots into items, and Initialize binds the player and hides all of them. Each Update rewrites
 * the money text when it changes and shows the root for the player's LastAction, hiding the
 * others. A human player's best hand stays on screen except after a win or a fold, while other
 * players' cards appear only on ShowHand.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class PokerPlayerUIItem : MonoBehaviour
{
	[SerializeField]
	private TextMeshProUGUI PlayerName;

	[SerializeField]
	private GameObject CardsRoot;

	[SerializeField]
	private PokerMiniCard[] Cards;

	[SerializeField]
	private TextMeshProUGUI HandName;

	[SerializeField]
	private GameObject BetRoot;

	[SerializeField]
	private TextMeshProUGUI BetText;

	[SerializeField]
	private TextMeshProUGUI BetAmount;

	[SerializeField]
	private GameObject CheckedRoot;

	[SerializeField]
	private GameObject CalledRoot;

	[SerializeField]
	private GameObject FoldedRoot;

	[SerializeField]
	private GameObject AllInRoot;

	[SerializeField]
	private GameObject WonRoot;

	[SerializeField]
	private TextMeshProUGUI WonAmount;

	[SerializeField]
	private TextMeshProUGUI Money;

	/// <summary>
	/// Every per-action root, so that showing one root can hide the rest in a single loop.
	/// </summary>
	private List<GameObject> items = new List<GameObject>();

	private PokerPlayer player;

	/// <summary>
	/// Null until the first action is shown, then set to None on each player OnAction event. This
	/// forces the next Update to redraw even when LastAction repeats, such as two Checks in a row.
	/// </summary>
	private PokerActions? lastAction;

	/// <summary>
	/// Starts at -1, so the first comparison differs for any non-negative amount and the text is
	/// written once.
	/// </summary>
	private int previousMoney = -1;

	private List<PokerCard> playerCards = new List<PokerCard>();

	public void Initialize(PokerPlayer player)
	{
		this.player = player;
		player.OnAction += () => lastAction = PokerActions.None;

		PlayerName.text = player.Name;
		UpdateMoney();
		foreach (GameObject item in items)
		{
			item.SetActive(false);
		}
	}

	private void Awake()
	{
		items.Add(CardsRoot);
		items.Add(BetRoot);
		items.Add(CheckedRoot);
		items.Add(CalledRoot);
		items.Add(FoldedRoot);
		items.Add(AllInRoot);
		items.Add(WonRoot);
	}

	private void Update()
	{
		UpdateMoney();
		UpdateAction();
	}

	private void UpdateMoney()
	{
		if (player.Money == previousMoney)
		{
			return;
		}

		previousMoney = player.Money;
		Money.text = TextFormatter.Money(player.Money);
	}

	private void UpdateAction()
	{
		// This branch returns before the change check, so it runs every frame, and ShowCards
		// itself skips refilling when the hand has not changed.
		if (player is PokerPlayerHuman
			&& player.LastAction != PokerActions.Win
			&& player.LastAction != PokerActions.Fold)
		{
			ShowCards();
			return;
		}

		if (lastAction != null
			&& lastAction == player.LastAction)
		{
			return;
		}

		GameObject root = null;
		switch (player.LastAction)
		{
			case PokerActions.Check:
				root = CheckedRoot;
				break;
			case PokerActions.Call:
				root = CalledRoot;
				break;
			case PokerActions.Fold:
				root = FoldedRoot;
				break;
			case PokerActions.AllIn:
				root = AllInRoot;
				break;
			case PokerActions.Bet:
				root = BetRoot;
				ShowBet(false);
				break;
			case PokerActions.Raise:
				root = BetRoot;
				ShowBet(true);
				break;
			case PokerActions.Win:
				root = WonRoot;
				WonAmount.text = TextFormatter.Money(player.LastWinAmount);
				break;
			case PokerActions.ShowHand:
				root = CardsRoot;
				ShowCards();
				break;
		}

		// None and any action not listed leave root null, so the loop below hides every root.
		if (root != null)
		{
			root.SetActive(true);
			Animator animator = root.GetComponent<Animator>();
			if (animator != null)
			{
				animator.SetTrigger("Enter");
			}
		}

		foreach (GameObject item in items)
		{
			if (item != root)
			{
				item.SetActive(false);
			}
		}

		lastAction = player.LastAction;
	}

	private void ShowBet(bool raising)
	{
		BetText.text = raising
			? TextDatabase.GetLocalizedText("PokerRaise")
			: TextDatabase.GetLocalizedText("PokerBet");
		BetAmount.text = TextFormatter.Money(player.LastBetAmount);
	}

	private void ShowCards()
	{
		if (player == null
			|| player.Hand.BestHand == null
			|| player.Hand.BestHand.Cards.Count == 0)
		{
			CardsRoot.SetActive(false);
			return;
		}

		foreach (GameObject item in items)
		{
			if (item != CardsRoot)
			{
				item.SetActive(false);
			}
		}

		CardsRoot.SetActive(true);

		// The slots are refilled only when the best hand differs from the copy kept in
		// playerCards.
		if (playerCards.AreEqual(player.Hand.BestHand.Cards))
		{
			return;
		}

		playerCards.Clear();
		playerCards.AddRange(player.Hand.BestHand.Cards);
		// Slots beyond the hand's card count are hidden: with five slots and a three-card best
		// hand, the last two are turned off.
		for (int i = 0; i < Cards.Length; i++)
		{
			if (i < playerCards.Count)
			{
				Cards[i].gameObject.SetActive(true);
				Cards[i].Initialize(playerCards[i]);
			}
			else
			{
				Cards[i].gameObject.SetActive(false);
			}
		}
		HandName.text = player.Hand.BestHand.Type.GetText();
	} 
}
