using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// The pill puzzle and arcade shooter days, entered by going to work on their start days, and the mad doctor; then the
/// pill rules.
/// </summary>
public class MiniGamesTests
{
	[Fact]
	public void PillPuzzleDayHurtsTheStaffThenThePlayerClearsARunOfFourUntilTheEntryIsBlockedAndTheBlackoutEnds()
	{
		int deadBefore = GoToWorkOn(GameParametersDatabase.Instance.SecondBlackoutStartDay, "DrBoyd");

		Assert.Equal(GameParametersDatabase.Instance.SecondBlackoutEndDay - 1, GameManager.State.Day);
		Assert.Equal(deadBefore + 2, GameManager.State.Employees.Employees.Count(e => e.IsDead && e.IsDeclaredDead));
		Assert.True(GameManager.State.Mafia.Loyalty >= GameParametersDatabase.Instance.MafiaDissatisfactionThreshold);

		// The menu's Start shows the game. The doctor throws a pill each time his throw clip ends (the clip's event is called
		// here). The player steers each one with the host's lines until a run of four clears.
		Assert.Null(Object.FindObjectOfType<DrBoydTube>());
		GameHost.Play("click Start", "wait 1.1");
		var doctor = Object.FindObjectOfType<DrBoydDoctor>();
		var tube = Object.FindObjectOfType<DrBoydTube>();
		Assert.True(PokerTests.Play(() =>
		{
			if (doctor.IsThrowing)
			{
				GameHost.Play("mouse 940 540");
				doctor.OnThrowAnimationEnded();
				Steer(Object.FindObjectsOfType<PillPiece>().Single(p => p.Row == 14 && p.Col == 3).Pill);
			}
			return tube.Score > 0;
		}, 120f));

		// Left alone, the pills stack in the middle columns until the entry is blocked.
		Assert.True(PokerTests.Play(() =>
		{
			if (doctor != null && doctor.IsThrowing)
			{
				doctor.OnThrowAnimationEnded();
			}
			return SceneManager.GetActiveScene().name == "DayStart";
		}, 200f));
		Assert.Equal(GameParametersDatabase.Instance.SecondBlackoutEndDay, GameManager.State.Day);
	}

	/// <summary>
	/// The player's lines for the pill at the entry (columns 3 and 4 of the top row): Submit turns it upright (its first
	/// half below after one turn, its second after three), the pointer over column c (x = 820 + 40 c) steers it there, and
	/// the stick held down drops it. It goes, of columns 0-2 and 5-7, where it clears a run or leaves the longest run of one
	/// colour on top.
	/// </summary>
	private static void Steer(Pill pill)
	{
		var best = (score: int.MinValue, column: 0, turns: 0);
		foreach (int column in new[] { 0, 1, 2, 5, 6, 7 })
		{
			var stack = Object.FindObjectsOfType<DrBoydPiece>().Where(p => p.Col == column && p != pill.Piece1 && p != pill.Piece2).OrderByDescending(p => p.Row).ToList();
			foreach (var (below, above, turns) in new[] { (pill.Piece1, pill.Piece2, 1), (pill.Piece2, pill.Piece1, 3) })
			{
				int under = stack.TakeWhile(p => p.PieceType == below.PieceType).Count();
				bool same = above.PieceType == below.PieceType;
				int score = (under + (same ? 2 : 1) >= 4 ? 1000 : 0) + (same ? under + 2 : 1) * 20 - stack.Count;
				if (score > best.score)
				{
					best = (score, column, turns);
				}
			}
		}
		for (int i = 0; i < best.turns; i++)
		{
			GameHost.Play("wait 0.15", "press Submit");
		}
		GameHost.Play("wait 0.15", "mouse " + (820 + 40 * best.column) + " 540");
		var (bottom, top) = best.turns == 1 ? (pill.Piece1, pill.Piece2) : (pill.Piece2, pill.Piece1);
		Assert.Equal((bottom.Row + 1, bottom.Col), (top.Row, top.Col));
		Assert.True(GameHost.RunUntil(() => pill.Piece1.Col == best.column, 2f));
		GameHost.Play("axis Vertical -1");
		Assert.True(GameHost.RunUntil(() => pill.IsStuck || pill.IsDestroyed, 5f));
		GameHost.Play("axis Vertical 0");
	}

	[Fact]
	public void ARunOfFourClearsVirusesAndThePieceAndTheOtherHalfFallsAlone()
	{
		var tube = PillTube();
		for (int row = 0; row < 3; row++)
		{
			tube.PutPiece(tube.CreateAVirus(DrBoydPieceTypes.Red), row, 3);
		}
		var pill = new Pill(tube, DrBoydPieceTypes.Red, DrBoydPieceTypes.Blue);

		for (int i = 0; i < 40; i++)
		{
			tube.UpdateTube(0.5f);
		}

		Assert.Equal(3 * 10 + 1, tube.Score);
		Assert.True(pill.IsDestroyed);
		for (int row = 0; row < 4; row++)
		{
			Assert.True(tube.IsEmpty(row, 3));
		}
		Assert.Null(pill.Piece2.OtherPiece);
		Assert.Equal(0, pill.Piece2.Row);
		Assert.Equal(4, pill.Piece2.Col);
	}

	[Fact]
	public void APillMovesAndRotatesUntilAWallOrAPieceBlocksIt()
	{
		var tube = PillTube();
		var pill = new Pill(tube, DrBoydPieceTypes.Red, DrBoydPieceTypes.Blue);

		// At the top the turn to upright is kicked one row down.
		Assert.True(pill.Rotate());
		Assert.Equal((13, 3, 14, 3), (pill.Piece1.Row, pill.Piece1.Col, pill.Piece2.Row, pill.Piece2.Col));
		for (int i = 0; i < 4; i++)
		{
			Assert.True(pill.GoRight());
		}
		Assert.False(pill.GoRight());

		// Against the right wall the turn is kicked one column left, unless a piece is there.
		tube.PutPiece(tube.CreateAVirus(DrBoydPieceTypes.Yellow), 13, 6);
		Assert.False(pill.Rotate());
		Assert.Equal((13, 7, 14, 7), (pill.Piece1.Row, pill.Piece1.Col, pill.Piece2.Row, pill.Piece2.Col));
		Assert.True(pill.GoDown());
		Assert.False(tube.IsEmpty(13, 7));
		Assert.True(tube.IsEmpty(14, 7));
	}

	[Fact]
	public void ShooterDayFromTheMenuThroughThreeScreensToAWinAndTheComaEnds()
	{
		int deadBefore = GoToWorkOn(GameParametersDatabase.Instance.ComaStartDay, "WildCorruptionist");
		var wc = Object.FindObjectOfType<WildCorruptionist>();
		Assert.False(((GameObject)GetField(wc, "YouWinText")).activeSelf);
		PokerTests.Play(() => false, 1.5f);

		Assert.Equal(GameParametersDatabase.Instance.ComaEndDay - 1, GameManager.State.Day);
		Assert.Equal(deadBefore + 2, GameManager.State.Employees.Employees.Count(e => e.IsDead && e.IsDeclaredDead));

		// The menu's item is clicked; then every target is shot with the pointer until the game is won: the pointer held
		// over each one (where the scene's camera shows it; the couple stand side by side) and Submit pressed. A shot counts
		// only once the target aims, so each is shot until it falls.
		GameHost.Play("wait 0.5", "click Start");
		var camera = wc.GetComponent<Canvas>().worldCamera;
		var youWin = (GameObject)GetField(wc, "YouWinText");
		Assert.True(PokerTests.Play(() =>
		{
			foreach (var character in Object.FindObjectsOfType<WCCharacter>())
			{
				var at = camera.WorldToScreenPoint(character.transform.position);
				foreach (float dx in character.name.StartsWith("Couple") ? new[] { -60f, 60f } : new[] { 0f })
				{
					GameHost.Play(FormattableString.Invariant($"mouse {at.x + dx} {at.y}"), "wait 0.02", "press Submit", "wait 0.02");
				}
			}
			return youWin.activeSelf;
		}, 120f));
		Assert.False(((GameObject)GetField(wc, "YouLoseText")).activeSelf);
		Assert.Equal("Score: $500000", ((TMPro.TextMeshProUGUI)GetField(wc, "ScoreText")).text);

		PokerTests.Play(() => false, 1.2f);
		Rewired.ReInput.PressButton("Submit");
		Assert.True(PokerTests.Play(() => SceneManager.GetActiveScene().name == "DayStart", 5f));
		Assert.Equal(GameParametersDatabase.Instance.ComaEndDay, GameManager.State.Day);
	}

	[Fact]
	public void TheMadDoctorWritesOnHisDayAndPaysForTwoMenAndAWoman()
	{
		// His days are moved to the first full day on which deaths stay undeclared, so a fresh game reaches them; his
		// request comes 15 hours into the shift.
		var parameters = GameParametersDatabase.Instance;
		int startDay = parameters.MadDoctorStartDay, endDay = parameters.MadDoctorEndDay;
		parameters.MadDoctorStartDay = parameters.MadDoctorEndDay = parameters.DeadSoulIntroductionDay;
		try
		{
			TheMadDoctorOnHisDay();
		}
		finally
		{
			parameters.MadDoctorStartDay = startDay;
			parameters.MadDoctorEndDay = endDay;
		}
	}

	private static void TheMadDoctorOnHisDay()
	{
		StartNewGame();
		var state = GameManager.State;
		state.Day = GameParametersDatabase.Instance.MadDoctorEndDay - 1;
		GameManager.InitializeNewDay();
		GameHost.Load("Map");
		GameManager.TimeScale = 100f;
		PokerTests.Play(() => false, 0.3f);
		Assert.True(state.MadDoctor.ShownFirstMessage);
		Assert.False(state.MadDoctor.AskedForBodies);

		// Three men and two women die during the shift.
		var staff = state.Employees.Employees;
		var men = staff.Where(e => e.Gender == GenderTypes.Male).Take(3).ToList();
		var women = staff.Where(e => e.Gender == GenderTypes.Female).Take(2).ToList();
		men.Concat(women).ToList().ForEach(e => e.Kill());

		var window = BaseWindowSingleton<MadDoctorMessageWindow>.Instance;
		// The day's start-up windows are read and closed as the player would.
		Assert.True(PokerTests.Play(() =>
		{
			foreach (var other in Object.FindObjectsOfType<BaseWindow>().Where(w => w.IsOpen && w != window))
			{
				other.Close();
			}
			return window.IsOpen;
		}, 10f));
		Assert.True(state.MadDoctor.AskedForBodies);
		// The window says what it asks.
		Assert.Contains("/Message: \"" + TextDatabase.GetLocalizedText("MadDoctorBodiesQuestion") + "\"", GameHost.Play("show MadDoctorMessageWindow"));

		int money = state.Jack.Money;
		GameHost.Play("click MadDoctorMessageWindow(Clone)/YesButton", "wait 0.2");

		Assert.Equal(2, men.Count(e => e.IsDeclaredDead));
		Assert.Equal(1, women.Count(e => e.IsDeclaredDead));
		Assert.Equal(money + GameParametersDatabase.Instance.MadDoctorReward, state.Jack.Money);
		Assert.True(BaseWindowSingleton<MoneyRecievedWindow>.Instance.IsOpen);
		Assert.False(state.MadDoctor.HaveTheBodies);
	}

	private static void StartNewGame()
	{
		GameHost.Reset();
		GameManager.NewGame();
		GameManager.InitializeNewDay();
	}

	/// <summary>
	/// A new game on the day before, whose next day's screen goes to work (the newspaper's button) and so to the scene;
	/// gives the number of dead staff before the scene.
	/// </summary>
	private static int GoToWorkOn(int day, string scene)
	{
		StartNewGame();
		GameManager.State.Day = day - 1;
		GameHost.Load("DayStart");
		Assert.True(PokerTests.Play(() => Object.FindObjectOfType<NewspaperScreen>() != null, 5f));
		int dead = GameManager.State.Employees.Employees.Count(e => e.IsDead);
		Object.FindObjectOfType<NewspaperScreen>().GoToWork();
		Assert.True(PokerTests.Play(() => SceneManager.GetActiveScene().name == scene, 10f));
		return dead;
	}

	/// <summary>The pill puzzle scene's tube, with no frame run yet.</summary>
	private static DrBoydTube PillTube()
	{
		GameHost.Reset();
		GameHost.Load("DrBoyd");
		((GameObject)GetField(DrBoyd.Instance, "Game")).SetActive(true);
		return Object.FindObjectOfType<DrBoydTube>();
	}

	private static object GetField(object target, string name)
	{
		return FieldOf(target.GetType(), name).GetValue(target);
	}

	private static FieldInfo FieldOf(Type type, string name)
	{
		for (; type != null; type = type.BaseType)
		{
			var field = type.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly);
			if (field != null)
			{
				return field;
			}
		}
		throw new ArgumentException(name);
	}
}
