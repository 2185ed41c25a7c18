/*
 * These tests drive the game's menus through GameHost. Each one resets the host, loads a scene,
 * runs frames and sends scripted commands such as click, press, wait and show through
 * GameHost.Play, then searches the text Play returns for the elements it listed. Persistence is
 * checked by calling GameHost.Reset with GameHost.DataPath, which reads back what the previous run
 * saved. Day-based tests first reach a day with StartTheFirstDay or FinishDays. Because level
 * loads take frames, they poll the scene name and GameManager.State.Day with RunUntil, and they
 * collect window callbacks into lists.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MenusTests
{
	/// <summary>
	/// Each pass reloads DayStart with true and waits up to 10 seconds for the day to move on by
	/// one. As the other tests show, this finishes and saves the current day. For example,
	/// FinishDays(8) from day 1 leaves the state on day 9.
	/// </summary>
	private static void FinishDays(int count)
	{
		for (int i = 0; i < count; i++)
		{
			// The target day is read before the load, so the wait compares against the day that
			// was current before it changes.
			int next = GameManager.State.Day + 1;
			GameLevelManager.LoadLevel("DayStart", true);
			Assert.True(GameHost.RunUntil(() => GameManager.State.Day == next, 10f));
		}
	}

	[Fact]
	public void OptionsChangedInTheMainMenuAreAppliedAndSaved()
	{
		GameHost.Reset();
		GameHost.Load("MainMenu");
		// Half a second of frames lets the menu start before the first click.
		GameHost.Run(0.5f);
		// The options' menu takes the main buttons' place.
		Assert.DoesNotContain("MainButtons/NewGame", GameHost.Play("click Options", "show"));
		// The Animator's IsVisible flag is checked as well, because the main buttons being gone
		// does not by itself prove the options menu was shown.
		Assert.True(UnityEngine.Object.FindObjectOfType<OptionsManager>().transform.Find("OptionsMenu").GetComponent<Animator>().GetBool("IsVisible"));
		GameHost.Play("click Graphics");
		var resolutions = UnityEngine.Object.FindObjectOfType<ResolutionSelector>().GetComponentInChildren<OptionsList>();
		// The list holds one entry per resolution the screen reports.
		Assert.Equal(Screen.resolutions.Length, resolutions.Count);
		// Anti-aliasing is 0 after a fresh reset, so the 4 asserted later can only come from the
		// two Next clicks below.
		Assert.Equal(0, GameSettings.Current.AntiAliasing);

		GameHost.Play("click Resolution/Previous");
		// The chosen resolution is read from the list's CurrentIndex before Apply, so the test can
		// check that Apply moved Screen.width to it.
		var chosen = Screen.resolutions[resolutions.CurrentIndex];
		// This guards the width check below: if the chosen width were the current one, that check
		// would pass even if Apply did nothing.
		Assert.NotEqual(Screen.width, chosen.width);

		// Each page's Apply stores that page's values. Here two Next clicks take anti-aliasing
		// from 0 to 4, and one Previous leaves music volume at 0.9.
		GameHost.Play("click AntiAliasing/Next", "click AntiAliasing/Next", "click GraphicsOptions/Apply", "click GraphicsOptions/Back", "click Audio", "click MusicVolume/Previous", "click AudioOptions/Apply");

		Assert.Equal(chosen.width, Screen.width);
		// Restarting on the same data path reloads the settings from disk, so the asserts below
		// show the values were saved and not only held in memory.
		GameHost.Reset(GameHost.DataPath);
		Assert.Equal(chosen.height, GameSettings.Current.Height);
		Assert.Equal(4, GameSettings.Current.AntiAliasing);
		Assert.Equal(0.9f, GameSettings.Current.MusicVolume);
	}

	[Fact]
	public void ALanguageTheGameLacksFallsBackToTheFirstAndFillsTheMenusTexts()
	{
		// The language is saved, and the host restarted, before the menu loads, so the menu starts
		// under French.
		GameHost.Reset();
		GameSettings.Current.Language = SystemLanguage.French;
		GameSettings.Current.Save();
		GameHost.Reset(GameHost.DataPath);
		var errors = new System.Collections.Generic.List<string>();
		// Only exceptions are collected, so warnings or plain logs during the load do not fail the
		// test.
		Application.LogCallback onLog = (text, trace, type) => { if (type == LogType.Exception) errors.Add(text); };
		Application.logMessageReceived += onLog;
		try
		{
			GameHost.Load("MainMenu");
			GameHost.Run(0.5f);
		}
		finally
		{
			// Removing the handler in finally stops later tests' exceptions from landing in this
			// list, even when the load throws.
			Application.logMessageReceived -= onLog;
		}

		Assert.Empty(errors);
		Assert.Equal(SystemLanguage.English, TextDatabase.Instance.CurrentLanguage);
		// The thread culture is expected to follow the fallback language, not the saved one.
		Assert.Equal("en-US", System.Threading.Thread.CurrentThread.CurrentCulture.Name);
		// A Continue label proves the menu texts were filled from the fallback language.
		Assert.Contains(UnityEngine.Object.FindObjectsOfType<TMPro.TextMeshProUGUI>(), t => t.text == "Continue");
	}

	[Fact]
	public void TheMainMenuPlaysTheFirstActsMusicInALoop()
	{
		GameHost.Reset();
		GameHost.Load("MainMenu");
		var menu = UnityEngine.Object.FindObjectOfType<MainMenu>();
		// MusicSource and Act1Music are private instance fields reached by reflection, so renaming
		// them breaks this test only at run time.
		var fields = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic;
		var music = (AudioSource)typeof(MainMenu).GetField("MusicSource", fields).GetValue(menu);

		// It starts once the first start's performance test is done, and goes on past its track's end.
		var act1Music = typeof(MainMenu).GetField("Act1Music", fields).GetValue(menu);
		// The clip changes only once the menu has finished its first-start step, which is why this
		// polls for up to 5 seconds.
		Assert.True(GameHost.RunUntil(() => music.clip == act1Music, 5f));
		// Running one second past the clip's length and still finding it playing shows the source
		// loops.
		GameHost.Run(music.clip.length + 1f);
		Assert.True(music.isPlaying);
	}

	[Fact]
	public void TheLoadGameCalendarOffersTheStartTheLastSaveAndMondaysAndLoadsOneOnConfirmation()
	{
		GameHost.StartNewGame();
		// Eight finished days leave the state on day 9, with the saves the calendar then offers.
		FinishDays(8);
		GameLevelManager.LoadLevel("MainMenu");
		Assert.True(GameHost.RunUntil(() => SceneManager.GetActiveScene().name == "MainMenu", 10f));
		GameHost.Run(0.5f);

		GameHost.Play("click Load", "wait 0.5");

		// Buttons are keyed by the number printed on them. ToDictionary throws on a repeated
		// number, so the calendar must show exactly one month of distinct days.
		var days = UnityEngine.Object.FindObjectsOfType<CalendarDayButton>()
			.ToDictionary(d => int.Parse(d.GetComponentInChildren<TMPro.TextMeshProUGUI>().text), d => d.GetComponent<Button>());
		Assert.Equal(31, days.Count);
		// July 1985 starts on a Monday: the first day, Monday the 8th (the 7th day's save) and the 9th (the last save).
		Assert.Equal(new[] { 1, 8, 9 }, days.Where(d => d.Value.interactable).Select(d => d.Key).OrderBy(d => d));

		// Back closes the calendar (the options' hidden pages hold a Back too), and Load opens it again.
		var calendar = UnityEngine.Object.FindObjectOfType<LoadGameWindow>();
		GameHost.Play("click Back", "wait 0.5");
		// The Back click must reach the calendar, not one of the Back buttons on the hidden
		// options pages.
		Assert.False(calendar.IsOpen);
		GameHost.Play("click Load", "wait 0.5");

		// A click on a day selects it (its day and money show) and loads it after the confirmation.
		Assert.Contains("LoadGameWindow/InfoDate: \"Day 8\"", GameHost.Play("click 8", "wait 0.5", "show Info", "click Yes"));
		// Loading the day-8 save puts the state back on day 8 in DayStart, not on the last day
		// reached.
		Assert.True(GameHost.RunUntil(() => SceneManager.GetActiveScene().name == "DayStart" && GameManager.State.Day == 8, 10f));
	}

	[Fact]
	public void ThePauseMenuOpensOverTheDayOnMenuAndStopsTimeUntilClosed()
	{
		GameHost.Reset();
		GameHost.Load("Startup");
		EngineLoop.RunInitializeOnLoadMethods(typeof(PauseMenu).Assembly, RuntimeInitializeLoadType.AfterSceneLoad);
		GameHost.Load("MainMenu");
		GameHost.Play("wait 0.5", "click New game");
		// State is checked for null before Day is read, because the state exists only once the new
		// game has started.
		Assert.True(GameHost.RunUntil(() => SceneManager.GetActiveScene().name == "DayStart" && GameManager.State != null && GameManager.State.Day == 1, 10f));
		GameHost.Run(0.5f);

		GameHost.Play("press Menu", "wait 0.1");

		var menu = BaseWindowSingleton<PauseMenu>.Instance;
		Assert.True(menu.IsOpen);
		Assert.Same(menu, WindowManager.TopMostWindow);
		// While the menu is open, GameManager reports paused.
		Assert.True(GameManager.IsPaused);

		// Resume closes it, and so does Cancel; Main menu leaves for the main menu.
		GameHost.Play("click Resume", "wait 0.5");
		Assert.False(GameManager.IsPaused);
		Assert.False(menu.IsOpen);
		GameHost.Play("press Menu", "wait 0.5", "press Cancel", "wait 0.5");
		Assert.False(menu.IsOpen);
		GameHost.Play("press Menu", "wait 0.5", "click Main menu");
		Assert.True(GameHost.RunUntil(() => SceneManager.GetActiveScene().name == "MainMenu", 5f));
		// Leaving for the main menu also closes the singleton menu, so it is not still open in the
		// next scene.
		Assert.False(menu.IsOpen);
	}

	/// <summary>The messages listed on the map, newest first (not the list's item template).</summary>
	private static MessageListItem[] Messages()
	{
		// The Title filter drops the list's item template, whose Title is null. Ordering by
		// sibling index makes the array follow the on-screen order.
		return UnityEngine.Object.FindObjectsOfType<MessageListItem>().Where(m => m.Title != null).OrderBy(m => m.transform.GetSiblingIndex()).ToArray();
	}

	[Fact]
	public void MessagesOnTheMapAreListedCountedScheduledAndClicked()
	{
		StartTheFirstDay();
		GameHost.Load("Map");
		GameHost.Run(0.5f);
		var list = MessageList.Instance;
		var clicked = new System.Collections.Generic.List<string>();
		bool due = false;

		list.AddNewMessage("Now", "A first message.", () => clicked.Add("Now"));
		// The message is scheduled at the current HoursPassed. The due callback sets the flag the
		// test waits on below.
		list.ScheduleNewMessage("Later", "A timed message.", () => clicked.Add("Later"), () => due = true, GameManager.State.HoursPassed);
		// Both messages count as unread at once, but only the immediate one is listed until the
		// scheduled one comes due.
		Assert.Equal(2, list.NumUnreadMessages);
		Assert.Single(Messages());

		Assert.True(GameHost.RunUntil(() => due, 20f));
		var items = Messages();
		// The scheduled message goes above the older one, since the list shows the newest first.
		Assert.Equal(new[] { "Later", "Now" }, items.Select(m => m.Title));
		Assert.Equal(2, list.NumUnreadMessages);

		// Invoking onClick directly runs only this item's action, so the first message's action
		// stays uncalled.
		items.Single(m => m.Title == "Later").GetComponent<Button>().onClick.Invoke();
		Assert.Equal(new[] { "Later" }, clicked);
	}

	/// <summary>
	/// As the day tests show, LoadDay(-1) starts over on day 1. The wait then covers the scene load
	/// and the creation of the state.
	/// </summary>
	private static void StartTheFirstDay()
	{
		GameHost.Reset();
		GameLevelManager.LoadDay(-1);
		Assert.True(GameHost.RunUntil(() => SceneManager.GetActiveScene().name == "DayStart" && GameManager.State != null && GameManager.State.Day == 1, 5f));
	}

	[Fact]
	public void AMessageShownOverAnotherWaitsForItsCloseAndBothGoToTheBacklog()
	{
		StartTheFirstDay();
		var window = BaseWindowSingleton<GenericMessageWindow>.Instance;
		var closed = new System.Collections.Generic.List<string>();
		var title = window.GetComponentsInChildren<TMPro.TextMeshProUGUI>(true).First(t => t.name == "Title");

		// Show returns an id, which the asserts below match against the first backlog entry.
		int first = window.Show("First", "Mayor", "Come to my office.", null, null, true, () => closed.Add("First"));
		// A second Show while the window is open returns 0 and waits. The title still shows the
		// first message, and only the first message is in the backlog.
		Assert.Equal(0, window.Show("Second", null, "And bring coffee.", null, null, true, () => closed.Add("Second")));
		Assert.Equal("First", title.text);
		Assert.Equal(new[] { "First" }, GameManager.State.Backlog.Select(m => m.Title));

		GameHost.Play("click Close");
		// Once the first message closes, the window reopens with the second. The wait therefore
		// needs both the close callback and IsOpen.
		Assert.True(GameHost.RunUntil(() => closed.Count == 1 && window.IsOpen, 2f));
		Assert.Equal("Second", title.text);
		GameHost.Play("click Close");
		Assert.True(GameHost.RunUntil(() => closed.Count == 2, 2f));
		Assert.Equal(new[] { "First", "Second" }, closed);
		Assert.Equal(new[] { "First", "Second" }, GameManager.State.Backlog.Select(m => m.Title));
		// The backlog keeps the id that Show returned for the first message.
		Assert.Equal(first, GameManager.State.Backlog[0].Id);
	}

	[Fact]
	public void DialogsGiveTheirAnswersOnceClosed()
	{
		StartTheFirstDay();
		var answers = new System.Collections.Generic.List<object>();

		var offer = BaseWindowSingleton<ConfirmationWithImageWindow>.Instance;
		// Without a sender only the sender's row hides.
		offer.Show("Offer", null, "A deal.", "Messages/IllegalMoney", GameManager.State.Jack.Money + 1, a => answers.Add(a));
		// Play lists inactive objects with (off). Here the Yes element is listed that way while
		// the amount offered is one more than Jack's money.
		Assert.Contains("(off)", GameHost.Play("show Yes"));
		GameHost.Play("click No");
		Assert.True(GameHost.RunUntil(() => answers.Count == 1, 2f));

		var cop = GameManager.State.Employees.Employees.First(e => !e.IsFromOtherShift);
		// A current-shift cop with no energy makes the complaint show the tired message checked
		// next.
		cop.Energy = 0;
		var complaint = BaseWindowSingleton<ComplaintWindow>.Instance;
		complaint.Show(cop, r => answers.Add(r));
		Assert.Contains(complaint.GetComponentsInChildren<TMPro.TextMeshProUGUI>(true), t => t.text == TextDatabase.GetLocalizedText("EmployeeTiredMessage"));
		GameHost.Play("click ComeTomorrowButton");
		Assert.True(GameHost.RunUntil(() => answers.Count == 2, 2f));

		var salary = BaseWindowSingleton<MoneyRecievedWindow>.Instance;
		salary.ShowSalary(500);
		Assert.Contains(salary.GetComponentsInChildren<TMPro.TextMeshProUGUI>(true), t => t.text == TextFormatter.Money(500));
		var portrait = BaseWindowSingleton<GenericMessageWithPortraitWindow>.Instance;
		bool blessed = false;
		portrait.Show("Bishop", "The bishop", "Bless you.", "Thanks", "Church/Bishop", () => blessed = true);
		GameHost.Play("click Thanks");
		// No wait is needed: the portrait window's button, labelled by the fourth argument, runs
		// its callback within the click.
		Assert.True(blessed);

		// ShownArrest is set beforehand so the asserts after the restart show that Yes cleared it.
		GameSettings.Current.Tutorial.ShownArrest = true;
		var tutorial = BaseWindowSingleton<TutorialStartWindow>.Instance;
		tutorial.Show(() => answers.Add("no tutorial"));
		tutorial.OnNo();
		Assert.True(GameHost.RunUntil(() => answers.Count == 3, 2f));
		tutorial.Show(() => answers.Add("tutorial"));
		tutorial.OnYes();
		GameHost.Run(0.2f);

		// The answers are false from No on the offer, 1 from the complaint's come-tomorrow button,
		// and the callback passed with the tutorial's No. The callback passed with Yes adds
		// nothing within the 0.2 s run.
		Assert.Equal(new object[] { false, 1, "no tutorial" }, answers);
		GameHost.Reset(GameHost.DataPath);
		// After the restart, the tutorial is enabled and ShownArrest is false again, so Yes saved
		// its reset tutorial flags.
		Assert.True(GameSettings.Current.Tutorial.IsEnabled);
		Assert.False(GameSettings.Current.Tutorial.ShownArrest);
	}

	[Fact]
	public void TheMainMenuShowsCreditsOnceEnabledAndExitsAfterItsFade()
	{
		GameHost.Reset();
		GameHost.Load("MainMenu");
		GameHost.Run(0.5f);
		// Without the setting, the main buttons include no Credits entry.
		Assert.DoesNotContain("Credits", GameHost.Play("show MainButtons"));
		GameHost.Play("click Exit");
		// Exit requests a quit only after its fade, hence the 5 second wait.
		Assert.True(GameHost.RunUntil(() => EngineLoop.QuitRequested, 5f));

		GameSettings.Current.CreditsEnabled = true;
		GameSettings.Current.Save();
		// The setting is saved and the host restarted, so the menu reads it as it would on a new
		// launch.
		GameHost.Reset(GameHost.DataPath);
		GameHost.Load("MainMenu");
		GameHost.Run(0.5f);
		GameHost.Play("click Credits");
		Assert.True(GameHost.RunUntil(() => SceneManager.GetActiveScene().name == "Credits", 5f));
	}
}
