using UnityEngine;

/// <summary>
/// Holds the running game: the current GameState, the save of finished days, pause and time scale.
/// DayManager advances the state's clock while a day is started and the game is not paused.
/// </summary>
public class GameManager : MonoBehaviour
{
	private static GameState state;
	private static GameSave gameSave;

	/// <summary>
	/// Setting a new state (a new game, a loaded day, or null after game over) starts it unpaused, at
	/// normal speed and with no day started.
	/// </summary>
	public static GameState State
	{
		get { return state; }
		internal set
		{
			state = value;
			DayStarted = false;
			IsPaused = false;
			TimeScale = 1f;
		}
	}

	/// <summary>
	/// Read from the save file on first use.
	/// </summary>
	public static GameSave GameSave
	{
		get
		{
			if (gameSave == null)
			{
				gameSave = GameSave.Load();
			}
			return gameSave;
		}
	}

	/// <summary>
	/// True once at least one day has been finished and saved.
	/// </summary>
	public static bool CanLoad { get { return GameSave.FinishedDays.Count > 0; } }

	public static bool GameInitialized { get { return state != null; } }

	/// <summary>
	/// Set by WindowManager while an open window stops time.
	/// </summary>
	public static bool IsPaused { get; set; }

	/// <summary>
	/// Multiplies the real time that reaches the game each frame: 1 is normal speed, below 1 slow
	/// motion, 0 holds the clock.
	/// </summary>
	public static float TimeScale { get; set; } = 1f;

	/// <summary>
	/// True from StartTheDay until EndTheDay; the clock only runs while it is set.
	/// </summary>
	public static bool DayStarted { get; private set; }

	public static bool ShowingTutorial { get; set; }

	/// <summary>
	/// Replaces the save with an empty one and starts from a fresh state on day 0; the next
	/// InitializeNewDay turns it into day 1.
	/// </summary>
	public static void NewGame()
	{
		gameSave = new GameSave();
		gameSave.Save();

		State = new GameState();
	}

	/// <summary>
	/// Advances the state to the next day (or sets up day 1 of a new game). The day is not started
	/// yet and runs at normal speed.
	/// </summary>
	public static void InitializeNewDay()
	{
		DayStarted = false;
		TimeScale = 1f;
		Time.timeScale = 1f;

		State.InitializeNewDay();
	}

	public static void StartTheDay()
	{
		State.StartTheDay();
		DayStarted = true;
	}

	public static void EndTheDay()
	{
		DayStarted = false;
		State.EndTheDay();
	}

	/// <summary>
	/// Drops the running game; the save of finished days is kept.
	/// </summary>
	public static void GameOver()
	{
		State = null;
	}
}
