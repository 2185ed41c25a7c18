using System;
using System.IO;
using UnityEngine;

/// <summary>
/// Starts each test in a fresh world: an empty data folder, no objects, the clock at zero, and the host's scene table.
/// </summary>
public static class GameHost
{
	public static string DataPath { get; private set; }

	public static void Reset(string dataPath = null)
	{
		// What a running program keeps in memory (the save, the settings, the state) starts afresh, as after a restart.
		foreach (var (type, field) in new[] { (typeof(GameManager), "gameSave"), (typeof(GameManager), "state"), (typeof(GameSettings), "current") })
		{
			type.GetField(field, System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).SetValue(null, null);
		}
		EngineLoop.Reset();
		DataPath = dataPath ?? Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(DataPath);
		Environment.SetEnvironmentVariable("GAME_DATA_PATH", DataPath);
		Program.RegisterScenes();
	}

	/// <summary>A new game started from the main menu, as the player does, on its first day's screen.</summary>
	public static void StartNewGame()
	{
		Reset();
		Load("MainMenu");
		Play("wait 0.5", "click New game");
		Xunit.Assert.True(RunUntil(() => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "DayStart" && GameManager.State != null && GameManager.State.Day == 1, 10f));
	}

	/// <summary>From the day start on: the shift started with the shift start screen's button, as the player does; runs until the map.</summary>
	public static void StartTheShift()
	{
		Xunit.Assert.True(RunUntil(() => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "ShiftStart", 30f));
		Play("click StartShiftButton");
		Xunit.Assert.True(RunUntil(() => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "Map", 10f));
	}

	/// <summary>A click on the object's button, as the button's listeners receive it.</summary>
	public static void Click(Component item)
	{
		item.GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
	}

	/// <summary>A pointer's click on the object's button (or its child's): nothing happens while the button is off or disabled.</summary>
	public static void PointerClick(Component item)
	{
		item.GetComponentInChildren<UnityEngine.UI.Button>(true).OnPointerClick(new UnityEngine.EventSystems.PointerEventData(UnityEngine.EventSystems.EventSystem.current));
	}

	/// <summary>The host's typed lines (`click`, `drag`, `show`, `Type.Method`...), as the player types them; what they printed.</summary>
	public static string Play(params string[] lines)
	{
		var screen = new StringWriter();
		var console = Console.Out;
		Console.SetOut(screen);
		try
		{
			foreach (var line in lines)
			{
				Xunit.Assert.True(Program.Execute(typeof(GameManager).Assembly, line));
			}
		}
		finally
		{
			Console.SetOut(console);
		}
		console.Write(screen.ToString());
		return screen.ToString();
	}

	/// <summary>Loads a scene at once, as the host does with the first one.</summary>
	public static void Load(string scene)
	{
		EngineLoop.LoadSceneNow(scene);
	}

	/// <summary>Runs frames at 60 per second for the given seconds.</summary>
	public static void Run(float seconds)
	{
		EngineLoop.Run(seconds, 60);
	}

	/// <summary>Runs frames until the condition holds, at most the given seconds; returns whether it held.</summary>
	public static bool RunUntil(Func<bool> condition, float maxSeconds = 30f, bool realTime = false)
	{
		for (int i = 0; i < maxSeconds * 60 && !condition(); i++)
		{
			EngineLoop.Frame(1f / 60);
			if (realTime)
			{
				System.Threading.Thread.Sleep(1000 / 60);
			}
		}
		return condition();
	}
}

