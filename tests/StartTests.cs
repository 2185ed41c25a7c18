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
		Assert.False(GameManager.CanLoad);
	}

	[Fact]
	public void ThePlayerReachesTheMapAndPutsTwoOfficersInTheCallsSlotsWithTheHostsLines()
	{
		GameHost.Reset();
		GameHost.Load("Startup");
		var shown = GameHost.Play("wait 3", "MainMenu.NewGame", "wait 6", "show TheFact", "click Go to work", "wait 30", "show", "click Theft", "click Doyle", "click Hill", "show Slots", "Map.ShowDispatchWindow x");

		Assert.Contains("NewspaperScreen(Clone)/TheFact/Title: \"" + TextDatabase.GetLocalizedText("NEWS0001_TEXT") + "\"", shown);
		Assert.Contains("CallListItem(Clone)/TitleText: \"Theft\"", shown);
		Assert.Contains("MapCardList/List/EmployeeCard(Clone)/SurnameText: \"Doyle\"", shown);
		Assert.Contains("CrimeDispatchWindow(Clone)/Slots0/EmployeeCard(Clone)/SurnameText: \"Doyle\"", shown);
		Assert.Contains("CrimeDispatchWindow(Clone)/Slots1/EmployeeCard(Clone)/SurnameText: \"Hill\"", shown);
		Assert.Contains("Can't convert the arguments of: Map.ShowDispatchWindow x", shown);
	}

	[Fact]
	public void FinishedDayIsSavedAndContinueLoadsItBackAfterARestart()
	{
		GameHost.StartNewGame();
		GameManager.State.Jack.Earn(1234);
		var money = GameManager.State.Jack.Money;
		GameLevelManager.LoadLevel("DayStart", true);
		Assert.True(GameHost.RunUntil(() => GameManager.CanLoad, 5f));
		var saved = GameManager.GameSave.GetBytes();

		GameHost.Reset(GameHost.DataPath);
		Assert.Equal(saved, GameManager.GameSave.GetBytes());
		GameHost.Load("MainMenu");
		GameHost.Run(0.5f);
		Object.FindObjectOfType<MainMenu>().Continue();

		Assert.True(GameHost.RunUntil(() => GameManager.State != null && GameManager.State.Day == 2, 10f));
		Assert.Equal(money, GameManager.State.Jack.Money);
	}

	[Fact]
	public void LoadDayContinuesStartsOverOrReplaysAFinishedDay()
	{
		GameHost.StartNewGame();
		GameLevelManager.LoadLevel("DayStart", true);
		Assert.True(GameHost.RunUntil(() => GameManager.State.Day == 2, 10f));
		GameLevelManager.LoadLevel("DayStart", true);
		Assert.True(GameHost.RunUntil(() => GameManager.State.Day == 3, 10f));
		Assert.Equal(new[] { 1, 2 }, GameManager.GameSave.FinishedDays.Select(d => d.Day));

		GameLevelManager.LoadDay(1);
		Assert.True(GameHost.RunUntil(() => GameManager.State.Day == 2, 10f));
		GameLevelManager.LoadDay(0);
		Assert.True(GameHost.RunUntil(() => GameManager.State.Day == 3, 10f));
		GameLevelManager.LoadDay(-1);
		Assert.True(GameHost.RunUntil(() => GameManager.State.Day == 1, 10f));
		Assert.Equal(2, GameManager.GameSave.FinishedDays.Count);
	}

	[Fact]
	public void SettingsAreKeptAcrossARestart()
	{
		GameHost.Reset();
		GameSettings.Current.MusicVolume = 0.25f;
		GameSettings.Current.Save();

		GameHost.Reset(GameHost.DataPath);

		Assert.Equal(0.25f, GameSettings.Current.MusicVolume);
	}
}
