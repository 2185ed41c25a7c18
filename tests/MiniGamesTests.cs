using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// The pill puzzle and arcade shooter days and the mad doctor, from their scenes; then the pill rules. The shooter scene's
/// editor layout (arrays, colours, animators, canvas) is laid out here from placeholder prefabs.
/// </summary>
public class MiniGamesTests
{
	[Fact]
	public void PillPuzzleDayHurtsTheStaffThenPlaysUntilTheEntryIsBlocked()
	{
		StartNewGame();
		int deadBefore = GameManager.State.Employees.Employees.Count(e => e.IsDead);

		GameHost.Load("DrBoyd");
		PokerTests.Play(() => false, 0.2f);

		Assert.Equal(GameParametersDatabase.Instance.SecondBlackoutEndDay - 1, GameManager.State.Day);
		Assert.Equal(deadBefore + 2, GameManager.State.Employees.Employees.Count(e => e.IsDead && e.IsDeclaredDead));
		Assert.True(GameManager.State.Mafia.Loyalty >= GameParametersDatabase.Instance.MafiaDissatisfactionThreshold);

		// The doctor throws a pill each time his throw clip ends (the clip's event is called here); the pills fall
		// and stack in the middle columns until the entry is blocked.
		var doctor = Object.FindObjectOfType<DrBoydDoctor>();
		var tube = Object.FindObjectOfType<DrBoydTube>();
		bool sawAPill = false;
		Assert.True(PokerTests.Play(() =>
		{
			if (doctor != null && doctor.IsThrowing)
			{
				doctor.OnThrowAnimationEnded();
			}
			sawAPill |= Object.FindObjectsOfType<PillPiece>().Any(p => p.Row < 14);
			return SceneManager.GetActiveScene().name == "DayStart";
		}, 200f));
		Assert.True(sawAPill);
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
	public void ShooterDayFromTheMenuThroughThreeScreensToAWin()
	{
		StartNewGame();
		int deadBefore = GameManager.State.Employees.Employees.Count(e => e.IsDead);

		GameHost.Load("WildCorruptionist");
		var wc = LayOutShooter();
		PokerTests.Play(() => false, 1.5f);

		Assert.Equal(GameParametersDatabase.Instance.ComaEndDay - 1, GameManager.State.Day);
		Assert.Equal(deadBefore + 2, GameManager.State.Employees.Employees.Count(e => e.IsDead && e.IsDeclaredDead));

		// The menu's item starts the game; every target is shot as soon as it aims (the hit collider's event
		// calls Kill, or KillCouple for each of the couple).
		Object.FindObjectOfType<WCMenu>().ItemSelected();
		var youWin = (GameObject)GetField(wc, "YouWinText");
		Assert.True(PokerTests.Play(() =>
		{
			foreach (var character in Object.FindObjectsOfType<WCCharacter>())
			{
				if (character.name.StartsWith("Couple"))
				{
					character.KillCouple(1);
					character.KillCouple(2);
				}
				else
				{
					character.Kill();
				}
			}
			return youWin.activeSelf;
		}, 120f));
		Assert.False(((GameObject)GetField(wc, "YouLoseText")).activeSelf);
		Assert.Equal("Score: $500000", ((TMPro.TextMeshProUGUI)GetField(wc, "ScoreText")).text);

		PokerTests.Play(() => false, 1.2f);
		Rewired.ReInput.PressButton("Submit");
		Assert.True(PokerTests.Play(() => SceneManager.GetActiveScene().name == "DayStart", 5f));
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

		int money = state.Jack.Money;
		window.OnYes();
		PokerTests.Play(() => false, 0.2f);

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

	/// <summary>The pill puzzle scene's tube, with no frame run yet.</summary>
	private static DrBoydTube PillTube()
	{
		GameHost.Reset();
		GameHost.Load("DrBoyd");
		return Object.FindObjectOfType<DrBoydTube>();
	}

	private static WildCorruptionist LayOutShooter()
	{
		var wc = Object.FindObjectOfType<WildCorruptionist>();
		foreach (var hidden in new[] { "YouWinText", "YouLoseText" })
		{
			((GameObject)GetField(wc, hidden)).SetActive(false);
		}
		((Component)GetField(wc, "ScoreText")).gameObject.SetActive(false);
		var canvas = new GameObject("Canvas").AddComponent<Canvas>();
		canvas.worldCamera = new GameObject("Camera").AddComponent<Camera>();
		canvas.transform.SetParent(wc.transform);
		SetField(wc, "crossHair", Place(Prefab<WCCrossHair>("CrossHair", typeof(Rigidbody2D)), canvas.transform));
		SetField(wc, "screenFlash", Place(Prefab<WCScreenFlash>("ScreenFlash", typeof(Animator)), wc.transform));
		SetField(wc, "Score", Place(Prefab<WCScore>("Score", typeof(Animator)), wc.transform));

		var menu = Screen<WCMenu>(wc, typeof(CanvasGroup));
		var screen1 = Screen<WCScreen1>(wc);
		Animate(GetField(screen1, "Bandit1"), GetField(screen1, "Bandit2"));
		var screen2 = Screen<WCScreen2>(wc);
		SetField(screen2, "Doorways", Enumerable.Range(0, 3).Select(i => Place(Animate(Prefab<WCBuildingDoorway>("Doorway")), wc.transform)).ToArray());
		SetField(screen2, "BanditPrefabs", new[] { Prefab<WCCharacter>("Bandit", typeof(Animator)) });
		var screen3 = Screen<WCScreen3>(wc);
		Animate(GetField(screen3, "Door"), GetField(screen3, "Woman"), GetField(screen3, "Gentleman"));
		SetField(screen3, "CouplePrefab", Prefab<WCCharacter>("Couple", typeof(Animator)));

		SetField(wc, "Screens", new WCScreen[]
		{
			Place(menu, wc.transform), Place(screen1, wc.transform), Place(screen2, wc.transform), Place(screen3, wc.transform)
		});
		return wc;
	}

	/// <summary>A screen prefab that points at the scene's shooter rather than at a placeholder of its own.</summary>
	private static T Screen<T>(WildCorruptionist wc, params Type[] components) where T : WCScreen
	{
		var prefab = Prefab<T>(typeof(T).Name, components.Concat(new[] { typeof(Animator) }).ToArray());
		Object.DestroyImmediate(prefab.WildCorruptionist.gameObject);
		SetField(prefab, "wildCorruptionst", wc);
		return prefab;
	}

	private static int prefabs;

	/// <summary>A placeholder prefab of the component, with the components its clips and physics need.</summary>
	private static T Prefab<T>(string name, params Type[] components) where T : Component
	{
		var prefab = Resources.Load<T>("Tests/" + ++prefabs + "/" + name);
		foreach (var type in components)
		{
			prefab.gameObject.AddComponent(type);
		}
		return prefab;
	}

	private static T Animate<T>(T component) where T : Component
	{
		component.gameObject.AddComponent<Animator>();
		return component;
	}

	private static void Animate(params object[] components)
	{
		foreach (Component component in components)
		{
			Animate(component);
		}
	}

	private static T Place<T>(T prefab, Transform parent) where T : Component
	{
		return Object.Instantiate(prefab, parent);
	}

	private static object GetField(object target, string name)
	{
		return FieldOf(target.GetType(), name).GetValue(target);
	}

	private static void SetField(object target, string name, object value)
	{
		FieldOf(target.GetType(), name).SetValue(target, value);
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
