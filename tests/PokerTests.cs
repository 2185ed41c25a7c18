using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// Poker night from the invitation to the next day, then the rules it rests on: hand ranking, side pots, the AI's
/// characters and the betting order.
/// </summary>
public class PokerTests
{
	[Fact]
	public void PokerNightFromTheInvitationToTheNextDay()
	{
		// The union's first Saturday (the first after its trigger mission's first day), the Labour Union won over and the
		// chief with the new game's $1,000.
		GameHost.Reset();
		GameManager.NewGame();
		GameManager.InitializeNewDay();
		var state = GameManager.State;
		int saturday = GameParametersDatabase.Instance.LabourUnionTriggerDayStart + 1;
		while (GameParametersDatabase.Instance.StartingDate.AddDays(saturday - 1).DayOfWeek != System.DayOfWeek.Saturday)
		{
			saturday++;
		}
		state.Day = saturday - 1;
		GameManager.InitializeNewDay();
		state.LabourUnion.IsAvailable = true;
		state.Jack.Money = 1000;
		int limit = GameParametersDatabase.Instance.PokerLimit2, minimumBet = GameParametersDatabase.Instance.PokerMinimumBet;
		GameHost.Load("Map");
		GameManager.TimeScale = 1000f;
		Assert.True(Play(() => state.ShiftFinished, 10f));

		// The union's message opens the invitation, which asks; at $1,000 its Yes is off and a line says why.
		var screen = GameHost.Play("wait 1.1", "click Poker night", "show PokerInvitationWindow");
		Assert.Contains("YesNo/Message: \"" + TextDatabase.GetLocalizedText("PokerInvitationMessage") + "\"", screen);
		Assert.Contains("YesNo/YesButton (off)", screen);
		Assert.Contains("YesNo/NotEnoughMoney: \"" + TextDatabase.GetLocalizedText("PokerInvitationNotEnoughMoney") + "\"", screen);

		// Opened again with money enough for the middle limit, Yes is on and the line gone; the limits, closed until he says
		// he comes, then take the middle one.
		state.Jack.Money = 50000;
		Assert.DoesNotContain("NotEnoughMoney", GameHost.Play("PokerInvitationWindow.Open", "show PokerInvitationWindow"));
		Assert.Contains("Nothing on the screen", GameHost.Play("click $" + limit));
		Assert.Equal(50000, state.Jack.Money);
		GameHost.Play("click YesButton", "click $" + limit, "wait 1.1");
		Assert.False(BaseWindowSingleton<PokerInvitationWindow>.Instance.IsOpen);
		Assert.True(state.LabourUnion.IsPokerNight);
		Assert.Equal(50000 - limit, state.Jack.Money);

		// The day's other messages read, ending the day leads to the poker table, laid out by its scene's layout files.
		ReadTheMessages();
		GameHost.Play("click EndTheDayButton");
		Assert.True(Play(() => SceneManager.GetActiveScene().name == "Poker", 5f));
		var manager = Object.FindObjectOfType<PokerGameManager>();
		Assert.True(Play(() => manager.Game != null && manager.Game.Pot.Amount > 0, 5f));
		var game = manager.Game;
		var human = game.HumanPlayer;
		Assert.Equal(4, game.Players.Count);
		Assert.Equal(4 * minimumBet, game.Pot.Amount);

		// The chief, first to bet, folds the first hand, which the others play out.
		// (His controls turn on in the frame after his turn comes.)
		Assert.True(Play(() => human.IsBetting, 10f));
		GameHost.Play("wait 0.1", "click FoldButton");
		Assert.True(human.HasFolded);
		Assert.True(Play(() => game.Players.Any(p => p.LastAction == PokerActions.Win), 120f));
		AssertSeatsShowTheirLastAction(game);

		// In the next he bets two minimum bets through the amount panel, then checks or calls (all in when short) at
		// each turn, until the hand is won; a split's odd chips stay in the pot for the next hand.
		Assert.True(Play(() => human.IsBetting, 10f));
		AssertSeatsShowTheirLastAction(game);
		GameHost.Play("wait 0.1", "click Actions/BetButton", "click IncreaseButton", "click BetControls/BetButton");
		Assert.Equal(PokerActions.Bet, human.LastAction);
		Assert.Equal(2 * minimumBet, human.LastBetAmount);
		Assert.True(Play(() =>
		{
			if (human.IsBetting)
				GameHost.Play(game.CurrentBet == human.CurrentBet ? "click CheckButton" : "click CallButton");
			return game.Players.Any(p => p.LastAction == PokerActions.Win);
		}, 120f));
		Assert.Equal(4 * limit, game.Players.Sum(p => p.Money) + game.Pot.Amount);

		// Leaving (confirmed unless he has lost it all) pays the chief's table money into his own and goes on to the next day.
		int tableMoney = human.Money;
		GameHost.Play("click QuitButton");
		if (BaseWindowSingleton<ConfirmationWindow>.Instance.IsOpen)
			GameHost.Play("ConfirmationWindow.OnYes");
		Assert.True(Play(() => SceneManager.GetActiveScene().name == "DayStart", 5f));
		Assert.Equal(50000 - limit + tableMoney, GameManager.State.Jack.Money);
	}

	/// <summary>
	/// Each seat shows a bet only while its player's last action is a bet or a raise, winnings only while it is a win, and a hand's
	/// name only with its cards (the chief's while he plays, the others' at the showdown).
	/// </summary>
	private static void AssertSeatsShowTheirLastAction(PokerGame game)
	{
		GameHost.Run(0.1f);
		var screen = GameHost.Play("show PlayerItems").Split('\n');
		for (int i = 0; i < game.Players.Count; i++)
		{
			var seat = screen.Where(l => l.Contains("PlayerItems" + i + "/")).ToList();
			var action = game.Players[i].LastAction;
			Assert.True(action == PokerActions.Bet || action == PokerActions.Raise || !seat.Any(l => l.Contains("BetAmount")), action + ": " + string.Join(", ", seat));
			Assert.True(action == PokerActions.Win || !seat.Any(l => l.Contains("WonAmount")), action + ": " + string.Join(", ", seat));
			bool cards = action == PokerActions.ShowHand || (game.Players[i] is PokerPlayerHuman && action != PokerActions.Win && action != PokerActions.Fold);
			Assert.True(cards || !seat.Any(l => l.Contains("HandName")), action + ": " + string.Join(", ", seat));
		}
	}

	/// <summary>Each unread message of the map opened with a click, its window then closed as its close button would.</summary>
	private static void ReadTheMessages()
	{
		for (int i = 0; i < 10 && MessageList.Instance.NumUnreadMessages > 0; i++)
		{
			GameHost.Play("wait 1.1", "click ListRoot/MessageListItem(Clone)");
			var window = WindowManager.TopMostWindow;
			Assert.True(Play(() => { if (window != null && window.CompletelyOpen) window.Close(); return window == null || !window.IsOpen; }, 5f));
		}
		Assert.Equal(0, MessageList.Instance.NumUnreadMessages);
	}

	/// <summary>Runs frames of a tenth of a second (the table waits whole seconds between actions) until the condition holds.</summary>
	internal static bool Play(System.Func<bool> condition, float maxSeconds)
	{
		for (float t = 0; t < maxSeconds && !condition(); t += 0.1f)
		{
			EngineLoop.Frame(0.1f);
		}
		return condition();
	}

	private static PokerCard Card(string text)
	{
		var rank = (PokerCardRanks)"23456789TJQKA".IndexOf(text[0]);
		var suit = (PokerCardSuits)"cdhs".IndexOf(text[1]);
		return new PokerCard(suit, rank);
	}

	private static List<PokerCard> Cards(string text)
	{
		return text.Split(' ').Select(Card).ToList();
	}

	private static PokerHand Best(string hole, string community)
	{
		return PokerHand.CreateBestHand(Cards(hole), Cards(community));
	}

	private static PokerPlayerAI Ai(PokerGame game, PokerAIPlayers identity)
	{
		return (PokerPlayerAI)game.Players.Find(p => p is PokerPlayerAI && ((PokerPlayerAI)p).Identity == identity);
	}

	/// <summary>A table after the ante, every player's hole cards given, the board as given.</summary>
	private static PokerGame Table(string board, params string[] holes)
	{
		var game = new PokerGame(1000, 100);
		foreach (var player in game.Players)
		{
			player.OnAction += () => { };
		}
		game.ResetTheDeck();
		game.BetAnteForAllPlayers();
		for (int i = 0; i < holes.Length; i++)
		{
			foreach (var card in Cards(holes[i]))
			{
				game.Players[i].Hand.DealCard(card);
			}
		}
		game.DealTestCommunityCards(board.Length == 0 ? new List<PokerCard>() : Cards(board));
		return game;
	}

	[Fact]
	public void EveryHandTypeIsRecognisedAndBeatsTheOneBelow()
	{
		var hands = new[]
		{
			(PokerHandTypes.NoPair, Best("2c 5d", "9h Jc Ks 3d 7h")),
			(PokerHandTypes.OnePair, Best("2c 2d", "9h Jc Ks 3d 7h")),
			(PokerHandTypes.TwoPairs, Best("2c 2d", "9h 9c Ks 3d 7h")),
			(PokerHandTypes.ThreeOfAKind, Best("2c 2d", "2h 9c Ks 3d 7h")),
			(PokerHandTypes.Straight, Best("4c 5d", "6h 7c 8s Kd 2h")),
			(PokerHandTypes.Flush, Best("2h 5h", "9h Jh Ks 3h 7c")),
			(PokerHandTypes.FullHouse, Best("2c 2d", "2h 9c 9s 3d 7h")),
			(PokerHandTypes.FourOfAKind, Best("2c 2d", "2h 2s Ks 3d 7h")),
			(PokerHandTypes.StraightFlush, Best("4h 5h", "6h 7h 8h Kd 2c")),
		};

		for (int i = 0; i < hands.Length; i++)
		{
			Assert.Equal(hands[i].Item1, hands[i].Item2.Type);
			Assert.Equal(5, hands[i].Item2.Cards.Count);
			if (i > 0)
			{
				Assert.True(hands[i].Item2.CompareHand(hands[i - 1].Item2) > 0, hands[i].Item1 + " should beat " + hands[i - 1].Item1);
				Assert.True(hands[i - 1].Item2.CompareHand(hands[i].Item2) < 0);
			}
		}

		// From the ace the ace counts low: a straight, and a straight flush in one suit, below the straight to the six.
		var fromTheAce = Best("Ac 2d", "3h 4c 5s Kd 9h");
		Assert.Equal(PokerHandTypes.Straight, fromTheAce.Type);
		Assert.True(Best("6c 2d", "3h 4c 5s Kd 9h").CompareHand(fromTheAce) > 0);
		Assert.Equal(PokerHandTypes.StraightFlush, Best("Ah 2h", "3h 4h 5h Kd 9c").Type);
	}

	[Fact]
	public void BestHandSearchSeesEveryFiveOfSevenCardsOnce()
	{
		var cards = Enumerable.Range(0, 7).ToList();

		var combos = CardCominationFinder.GetPermutations(cards, 5).ToList();

		Assert.Equal(21, combos.Count);
		Assert.All(combos, c => Assert.Equal(5, c.Distinct().Count()));
		Assert.Equal(21, combos.Select(c => string.Join(",", c.OrderBy(x => x))).Distinct().Count());
	}

	[Fact]
	public void SameTypeIsDecidedByRankThenKickerAndTheFlopScoresAllCards()
	{
		var kingsAceKicker = Best("Kc Ad", "Kh 2c 5s 8d 9h");
		var kingsQueenKicker = Best("Ks Qd", "Kh 2c 5s 8d 9h");
		var queens = Best("Qs Qd", "Kh 2c 5s 8d 9h");

		Assert.True(kingsAceKicker.CompareHand(kingsQueenKicker) > 0);
		Assert.True(kingsQueenKicker.CompareHand(queens) > 0);
		Assert.Equal(0, Best("Kc Ad", "Kh 2c 5s").CompareHand(Best("Ks Ah", "Kd 2d 5c")));
		// Full houses: the triple decides before the pair, whichever of the two comes first by rank.
		Assert.True(Best("5c 5d", "5h 2c 2s 8d 9h").CompareHand(Best("3c 3d", "3h 9c 9s 8d 2h")) > 0);

		var flop = Best("Kc Ad", "Kh 2c 5s");
		Assert.Equal(PokerHandTypes.OnePair, flop.Type);
		Assert.Equal(5, flop.Cards.Count);
	}

	[Fact]
	public void SidePotsPayEachStakeLayerToItsBestHand()
	{
		// The human holds the best hand but only 1000; Player2 and the Boss stake 3000, Player4 folds after the ante.
		var game = Table("2c 7d 9h Js 4c", "Ah Ad", "Kh Kd", "Qh Qd", "3h 5d");
		var human = game.HumanPlayer;
		var player2 = Ai(game, PokerAIPlayers.Player2);
		var boss = Ai(game, PokerAIPlayers.Boss);
		var player4 = Ai(game, PokerAIPlayers.Player4);
		player2.Win(2000);
		boss.Win(2000);

		human.AllIn();
		player2.AllIn();
		boss.Call();
		player4.Fold();
		Assert.Equal(7100, game.Pot.Amount);

		game.SplitWinnings();

		Assert.Equal(3100, human.Money);
		Assert.Equal(4000, player2.Money);
		Assert.Equal(0, boss.Money);
		Assert.Equal(900, player4.Money);
		Assert.Equal(0, game.Pot.Amount);
	}

	[Fact]
	public void EqualBestHandsShareThePotInMinimumBets()
	{
		var game = Table("2c 7d 9h Js Qc", "Ah Kd", "Ad Kh", "3h 4d", "3c 4s");
		game.Players[2].Fold();
		game.Players[3].Fold();

		game.SplitWinnings();

		Assert.Equal(1100, game.Players[0].Money);
		Assert.Equal(1100, game.Players[1].Money);
	}

	[Fact]
	public void TheAiBetsByItsCharacter()
	{
		// On the flop the human bets big: Scary Pants folds, the Boss with a flush re-raises in the top tier.
		var game = Table("9h Jh Kh", "Ac Ad", "3c 8d", "2h 5h", "4s 6d");
		var human = game.HumanPlayer;
		var player2 = Ai(game, PokerAIPlayers.Player2);
		var boss = Ai(game, PokerAIPlayers.Boss);
		human.Win(5000);
		boss.Win(5000);

		Assert.True(game.DoBettingForNextPlayer());
		Assert.Same(human, game.BettingPlayer);
		human.Bet(1500);

		Assert.True(game.DoBettingForNextPlayer());
		Assert.Same(player2, game.BettingPlayer);
		Assert.Equal(PokerActions.Fold, player2.LastAction);

		Assert.True(game.DoBettingForNextPlayer());
		Assert.Same(boss, game.BettingPlayer);
		Assert.Equal(PokerActions.Raise, boss.LastAction);
		Assert.InRange(boss.LastBetAmount, 2000, 2900);
		Assert.Equal(0, boss.LastBetAmount % 100);
	}

	[Fact]
	public void ALonePlayerFacingAnAllInRaiseIsAskedToCallOrFold()
	{
		var game = Table("9h Jh Kh", "Ac Ad", "3c 8d", "2h 5h", "4s 6d");
		var human = game.HumanPlayer;
		var boss = Ai(game, PokerAIPlayers.Boss);
		Ai(game, PokerAIPlayers.Player2).HasLost = true;
		Ai(game, PokerAIPlayers.Player4).HasLost = true;
		human.Win(5000);
		game.DealTestCommunityCards(Cards("9h Jh Kh"));

		Assert.True(game.DoBettingForNextPlayer());
		human.Bet(100);
		// The Boss's flush raises with all it has left.
		Assert.True(game.DoBettingForNextPlayer());
		Assert.Same(boss, game.BettingPlayer);
		Assert.True(boss.IsAllIn);

		Assert.True(game.DoBettingForNextPlayer());
		Assert.Same(human, game.BettingPlayer);
		Assert.True(human.IsBetting);
		human.Call();
		Assert.False(game.DoBettingForNextPlayer());
	}
}
