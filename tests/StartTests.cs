/*
 * These tests cover starting, saving and reloading a game through GameHost. They either jump
 * straight to a new game with StartNewGame, or play from the Startup scene with scripted Play
 * commands, and then read GameManager.State and GameSave. Reloading DayStart with true finishes
 * and saves the current day. GameHost.Reset on the same data path stands for a restart of the
 * game.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class StartTests
{
	[Fact]
	public void NewGameFromTheMainMenuGivesDayOnesState()
	{
		GameHost.StartNewGame();

		var state = GameManager.State;
		Assert.Contains(state.Employees.Employees, e => e.Shift == Shifts.A);
		Assert.Contains(state.Employees.Employees, e => e.Shift == Shifts.B);
		Assert.Equal(GameParametersDatabase.Instance.InitialBadges, state.Badges);
		// No day has been saved yet, so there is nothing to load. CanLoad turns true once a
		// finished day is saved.
		Assert.False(GameManager.CanLoad);
	}

	[Fact]
	public void ThePlayerReachesTheMapAndPutsTwoOfficersInTheCallsSlotsWithTheHostsLines()
	{
		GameHost.Reset();
		GameHost.Load("Startup");
		// The script waits through startup, starts a new game, turns down the tutorial with No,
		// starts the shift, and opens the Theft call. It then clicks two officers' cards into the
		// call's slots and ends with a command whose argument cannot be converted. The returned
		// text gathers the output of every show.
		var shown = GameHost.Play("wait 12", "click New game", "wait 6", "show TheFact", "click Go to work", "wait 12", "click No", "click StartShiftButton", "wait 18", "show", "click Theft", "click Doyle", "click Hill", "show Slots", "Map.ShowDispatchWindow x");

		Assert.Contains("NewspaperScreen(Clone)/TheFact/Title: \"" + TextDatabase.GetLocalizedText("NEWS0001_TEXT") + "\"", shown);
		Assert.Contains("CallListItem(Clone)/TitleText: \"Theft\"", shown);
		Assert.Contains("MapCardList/List/EmployeeCard(Clone)/SurnameText: \"Doyle\"", shown);
		Assert.Contains("CrimeDispatchWindow(Clone)/Slots0/EmployeeCard(Clone)/SurnameText: \"Doyle\"", shown);
		Assert.Contains("CrimeDispatchWindow(Clone)/Slots1/EmployeeCard(Clone)/SurnameText: \"Hill\"", shown);
		// A command with a bad argument is reported in the output text, and the script still
		// returns.
		Assert.Contains("Can't convert the arguments of: Map.ShowDispatchWindow x", shown);
	}

	[Fact]
	public void TheFirstShiftAsksForTheTutorialsAndAYesStepsThroughTheEmployeeCardThenTheMapsTutorialsShow()
	{
		GameHost.Reset();
		GameHost.Load("Startup");
		var question = GameHost.Play("wait 12", "click New game", "wait 6", "click Go to work", "wait 12", "show TutorialStartWindow");
		Assert.Contains(TextDatabase.GetLocalizedText("TutorialStartQuestion"), question);

		GameHost.Play("click Yes", "wait 1");
		// The employee-card tutorial has four pages, each titled by a key built from its step
		// number. Step 2, for example, reads EmployeeCardTutorial2Title.
		for (int step = 1; step <= 4; step++)
		{
			var page = GameHost.Play("show EmployeeTutorialWindow");
			Assert.Contains("EmployeeTutorialWindow/Title: \"" + TextDatabase.GetLocalizedText("EmployeeCardTutorial" + step + "Title") + "\"", page);
			GameHost.Play("click EmployeeTutorialWindow/Proceed", "wait 1");
		}
		// The screen is used once the tutorial is closed: the badges show.
		var screen = GameHost.Play("show");
		Assert.DoesNotContain("TutorialWindow", screen);
		Assert.Contains("BadgesWindow/Badge/Count: \"" + GameManager.State.Badges + "\"", screen);
		Assert.True(GameSettings.Current.Tutorial.IsEnabled);

		// The next day's first call opens with the map's tutorial.
		GameHost.StartTheShift();
		GameLevelManager.LoadLevel("DayStart", true);
		// Finishing day 1 moves the state to day 2. The wait also needs the newspaper screen,
		// which the Go to work click below uses.
		Assert.True(GameHost.RunUntil(() => GameManager.State.Day == 2 && Object.FindObjectOfType<NewspaperScreen>() != null, 10f));
		GameHost.Play("wait 6", "click Go to work");
		GameHost.StartTheShift();
		// Game time runs tenfold so a call comes in within the 20 second wait.
		GameManager.TimeScale = 10f;
		Assert.True(GameHost.RunUntil(() => Object.FindObjectOfType<CallListItem>() != null, 20f));
		// The map tutorial is not shown until the call is clicked.
		Assert.Null(Object.FindObjectOfType<GenericTutorialWindow>());
		GameHost.PointerClick(Object.FindObjectOfType<CallListItem>());
		Assert.True(GameHost.RunUntil(() => Object.FindObjectOfType<GenericTutorialWindow>() != null, 2f));

		// Its button closes it, and the officers' cards then go into the call's slots.
		Assert.Contains("CiPTutorialWindow/Title: \"" + TextDatabase.GetLocalizedText("CrimeDispatchTutorialTitle") + "\"", GameHost.Play("wait 0.5", "show CiPTutorialWindow"));
		GameHost.Play("click CiPTutorialWindow/Button", "wait 1");
		Assert.Null(Object.FindObjectOfType<GenericTutorialWindow>());
		// The first cop of the current shift is taken, so the card clicked is one that can fill
		// the slot.
		var officer = GameManager.State.Employees.CurrentShiftCops[0].Surname;
		Assert.Contains("CrimeDispatchWindow(Clone)/Slots0/EmployeeCard(Clone)/SurnameText: \"" + officer + "\"", GameHost.Play("click " + officer, "show Slots"));
	}

	[Fact]
	public void FinishedDayIsSavedAndContinueLoadsItBackAfterARestart()
	{
		GameHost.StartNewGame();
		GameManager.State.Jack.Earn(1234);
		// Money is read after Earn, so the value compared after the reload includes the 1234.
		var money = GameManager.State.Jack.Money;
		// City Hall's inspection runs: its first round has three officers under questioning.
		var inspection = GameManager.State.CityHall.Inspection;
		inspection.IsInspecting = true;
		inspection.InspectionDay = 2;
		// An inspection on day 2 with three officers under questioning gives the save nested
		// state, which the reload must bring back.
		inspection.CopsForQuestioningIds.AddRange(GameManager.State.Employees.CurrentShiftCops.Take(3).Select(e => e.Id));
		GameLevelManager.LoadLevel("DayStart", true);
		Assert.True(GameHost.RunUntil(() => GameManager.CanLoad, 5f));
		// The save is captured once CanLoad turns true, which is when the finished day has been
		// written.
		var saved = GameManager.GameSave.GetBytes();

		GameHost.Reset(GameHost.DataPath);
		// Equal bytes after the restart show the save was read back from disk unchanged.
		Assert.Equal(saved, GameManager.GameSave.GetBytes());
		GameHost.Load("MainMenu");
		GameHost.Play("wait 0.5", "click Continue");

		Assert.True(GameHost.RunUntil(() => GameManager.State != null && GameManager.State.Day == 2, 10f));
		Assert.Equal(money, GameManager.State.Jack.Money);
		Assert.True(GameManager.State.CityHall.Inspection.IsInspecting);
	}

	[Fact]
	public void LoadDayContinuesStartsOverOrReplaysAFinishedDay()
	{
		GameHost.StartNewGame();
		GameLevelManager.LoadLevel("DayStart", true);
		Assert.True(GameHost.RunUntil(() => GameManager.State.Day == 2, 10f));
		GameLevelManager.LoadLevel("DayStart", true);
		Assert.True(GameHost.RunUntil(() => GameManager.State.Day == 3, 10f));
		// The two finished days are 1 and 2, while the state is on day 3.
		Assert.Equal(new[] { 1, 2 }, GameManager.GameSave.FinishedDays.Select(d => d.Day));

		// LoadDay(1) resumes from finished day 1 and gives day 2. LoadDay(0) continues from the
		// latest save and gives day 3. LoadDay(-1) starts over on day 1.
		GameLevelManager.LoadDay(1);
		Assert.True(GameHost.RunUntil(() => GameManager.State.Day == 2, 10f));
		GameLevelManager.LoadDay(0);
		Assert.True(GameHost.RunUntil(() => GameManager.State.Day == 3, 10f));
		GameLevelManager.LoadDay(-1);
		Assert.True(GameHost.RunUntil(() => GameManager.State.Day == 1, 10f));
		// Replaying or starting over neither adds nor drops finished days.
		Assert.Equal(2, GameManager.GameSave.FinishedDays.Count);
	}

	[Fact]
	public void SettingsAreKeptAcrossARestart()
	{
		GameHost.Reset();
		GameSettings.Current.MusicVolume = 0.25f;
		GameSettings.Current.Save();

		// This restart reads the settings back from the data path where Save wrote them.
		GameHost.Reset(GameHost.DataPath);

		Assert.Equal(0.25f, GameSettings.Current.MusicVolume);
	}
}
