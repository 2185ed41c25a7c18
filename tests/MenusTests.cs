using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MenusTests
{
	private static void StartNewGame()
	{
		GameHost.Reset();
		GameHost.Load("MainMenu");
		GameHost.Run(0.5f);
		UnityEngine.Object.FindObjectOfType<MainMenu>().NewGame();
		Assert.True(GameHost.RunUntil(() => SceneManager.GetActiveScene().name == "DayStart" && GameManager.State != null && GameManager.State.Day == 1, 10f));
	}

	private static void FinishDays(int count)
	{
		for (int i = 0; i < count; i++)
		{
			int next = GameManager.State.Day + 1;
			GameLevelManager.LoadLevel("DayStart", true);
			Assert.True(GameHost.RunUntil(() => GameManager.State.Day == next, 10f));
		}
	}

	[Fact]
	public void GraphicsOptionsChangedInTheMainMenuAreAppliedAndSaved()
	{
		GameHost.Reset();
		GameHost.Load("MainMenu");
		GameHost.Run(0.5f);
		var options = UnityEngine.Object.FindObjectOfType<OptionsManager>();
		options.ShowGraphicsOptions();
		var resolutions = UnityEngine.Object.FindObjectOfType<ResolutionSelector>().GetComponentInChildren<OptionsList>();
		Assert.Equal(Screen.resolutions.Length, resolutions.Count);
		resolutions.Previous();
		var chosen = Screen.resolutions[resolutions.CurrentIndex];
		Assert.NotEqual(Screen.width, chosen.width);

		options.ApplyGraphicsOptions();

		Assert.Equal(chosen.width, Screen.width);
		GameHost.Reset(GameHost.DataPath);
		Assert.Equal(chosen.height, GameSettings.Current.Height);
	}
}
