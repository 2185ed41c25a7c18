using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class StoryMediaTests
{
	private static StoryScenePlayer Player
	{
		get { return Object.FindObjectOfType<StoryScenePlayer>(); }
	}

	/// <summary>Clicks the story player's skip button, as the player does.</summary>
	private static void ClickSkip()
	{
		GameHost.PointerClick(Player.GetComponentInChildren<SkipButton>());
	}

	[Fact]
	public void StorySceneShowsItsBubbleAndCallsBackOnceWhenTheVoiceEnds()
	{
		GameHost.Reset();
		int calls = 0, result = -1;
		StoryScenePlayer.PlayScene("S01", r => { calls++; result = r; });

		Assert.True(GameHost.RunUntil(() => Object.FindObjectsOfType<TextMeshProUGUI>().Any(t => t.text == TextDatabase.GetLocalizedText("S01_02_TEXT")), 3f));
		Assert.True(StoryScenePlayer.IsPlaying);
		// A click on the scene skips its last line: the five-second voice runs out at once.
		GameHost.PointerClick(Player.GetComponentsInChildren<Button>().Single(b => b.name == "Line"));
		Assert.True(GameHost.RunUntil(() => calls > 0, 2.5f));
		GameHost.Run(1f);

		Assert.Equal(1, calls);
		Assert.Equal(0, result);
		Assert.False(StoryScenePlayer.IsPlaying);
	}

	[Fact]
	public void SkippingAChoiceSceneWaitsForTheAnswerAndRefusesASecondSkip()
	{
		GameHost.Reset();
		int calls = 0, result = -1;
		StoryScenePlayer.PlayScene("S05", r => { calls++; result = r; });
		GameHost.Run(1.5f);

		var sound = Player.GetComponentInChildren<SkipButton>().GetComponentInChildren<AudioSource>();
		ClickSkip();
		Assert.True(sound.isPlaying);
		GameHost.Run(1f);
		var choice = Object.FindObjectsOfType<StoryFrame>().Single(f => f.HasChoice);
		Assert.True(choice.gameObject.activeInHierarchy);
		// The skip button is off while the choice shows: hovering it is silent, and neither a click nor the player's own skips reach the scene.
		ExecuteEvents.Execute<IPointerEnterHandler>(Player.GetComponentInChildren<SkipButton>().gameObject, new PointerEventData(EventSystem.current), (h, d) => h.OnPointerEnter((PointerEventData)d));
		Assert.False(sound.isPlaying);
		ClickSkip();
		Player.Skip();
		Player.SkipLine();
		GameHost.Run(10f);
		Assert.Equal(0, calls);

		GameHost.Play("click Refuse");
		Assert.True(GameHost.RunUntil(() => calls > 0, 5f));
		Assert.Equal(2, result);
	}

	[Fact]
	public void MenuPausesTheSceneClockAndAnyButtonResumesIt()
	{
		GameHost.Reset();
		int calls = 0;
		StoryScenePlayer.PlayScene("S01", r => calls++);
		GameHost.Run(1.5f);

		Rewired.ReInput.PressButton("Menu");
		GameHost.Run(0.1f);
		Assert.Equal(0f, Time.timeScale);
		GameHost.Run(5f);
		Assert.Equal(0, calls);

		Rewired.ReInput.PressButton("Submit");
		GameHost.Run(0.1f);
		Assert.Equal(1f, Time.timeScale);
		Assert.True(GameHost.RunUntil(() => calls == 1, 10f));
	}

	[Fact]
	public void AMissingScenePrefabStillEndsAndCallsBack()
	{
		GameHost.Reset();
		int calls = 0;
		StoryScenePlayer.PlayScene("NOSUCHSCENE", r => calls++);

		Assert.True(GameHost.RunUntil(() => calls > 0, 5f));
		Assert.False(StoryScenePlayer.IsPlaying);
	}

	[Fact]
	public void MusicDucksWhileAStoryScenePlays()
	{
		GameHost.Reset();
		var mixer = Resources.Load<AudioMixer>("Audio/GameAudioMixer");
		GameSettings.Current.ApplyAudioOptions();
		GameHost.Run(1.5f);
		mixer.GetFloat("MusicVolume", out float before);

		StoryScenePlayer.PlayScene("S01", null);
		GameHost.Run(2f);
		mixer.GetFloat("MusicVolume", out float during);

		Assert.True(before > -80f);
		Assert.Equal(-80f, during);
	}

	/// <summary>Every text shown until the main menu loads (and each frame's texts in screens, when given).</summary>
	private static System.Collections.Generic.HashSet<string> TextsSeenUntilTheMainMenu(System.Collections.Generic.List<string[]> screens = null)
	{
		var seen = new System.Collections.Generic.HashSet<string>();
		Assert.True(GameHost.RunUntil(() =>
		{
			foreach (var text in Object.FindObjectsOfType<TextMeshProUGUI>())
			{
				seen.Add(text.text);
			}
			screens?.Add(Object.FindObjectsOfType<TextMeshProUGUI>().Select(t => t.text).ToArray());
			return SceneManager.GetActiveScene().name == "MainMenu";
		}, 20f));
		return seen;
	}

	[Fact]
	public void IntroPlaysAtStartupThenTheMainMenuLoads()
	{
		GameHost.Reset();
		GameHost.Load("Startup");
		// The layout gives the intro's track and video their length: the titles and both subtitles show before the menu.
		var screens = new System.Collections.Generic.List<string[]>();
		var seen = TextsSeenUntilTheMainMenu(screens);
		Assert.Contains(seen, t => t.Contains(TextDatabase.GetLocalizedText("PublisherName2")));
		Assert.Contains(seen, t => t.Contains(TextDatabase.GetLocalizedText("DeveloperName")));
		Assert.Contains(TextDatabase.GetLocalizedText("SINTRO_01_TEXT"), seen);
		Assert.Contains(TextDatabase.GetLocalizedText("SINTRO_02_TEXT"), seen);
		// The developer's title is gone after its time, before the second subtitle shows.
		Assert.DoesNotContain(screens, s => s.Contains(TextDatabase.GetLocalizedText("SINTRO_02_TEXT")) && s.Any(t => t.Contains(TextDatabase.GetLocalizedText("DeveloperName"))));
	}

	[Fact]
	public void EndingPlaysAfterTheLastSceneEnablesTheCreditsAndReturnsToTheMainMenu()
	{
		GameHost.StartNewGame();
		GameSettings.Current.CreditsEnabled = false;
		// The last day's morning: its Go, once the papers are out, shows the ending.
		GameManager.State.Day = GameParametersDatabase.Instance.NumDays - 1;
		GameHost.Load("DayStart");
		GameHost.Play("wait 6", "click Go");

		Assert.True(GameHost.RunUntil(() => EndingVideo.Instance != null, 15f));
		Assert.True(GameSettings.Current.CreditsEnabled);
		// The video plays clear under the ending's black screen, which fades in over the video's last second: black when the
		// video ends, bar the step of that frame.
		var blackScreen = (CanvasGroup)typeof(EndingVideo).GetField("BlackScreen", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(EndingVideo.Instance);
		Assert.Equal(0f, blackScreen.alpha);
		float alphaAtTheEnd = -1f;
		EndingVideo.Instance.GetComponentInChildren<MoviePlayer>().OnStop += video => alphaAtTheEnd = blackScreen.alpha;
		// The layout gives the ending's track and video their length: both subtitles show, then the credits roll to the end of the track.
		var seen = TextsSeenUntilTheMainMenu();
		Assert.Contains(TextDatabase.GetLocalizedText("SENDING_01_TEXT"), seen);
		Assert.Contains(TextDatabase.GetLocalizedText("SENDING_02_TEXT"), seen);
		Assert.InRange(alphaAtTheEnd, 0.95f, 1f);
	}

	[Fact]
	public void SkipButtonsCutTheIntroAndTheEndingShort()
	{
		GameHost.Reset();
		GameHost.Load("Startup");
		GameHost.Run(2.5f);
		GameHost.PointerClick(Object.FindObjectOfType<IntroVideoMovie>().GetComponentInChildren<SkipButton>());
		Assert.True(GameHost.RunUntil(() => SceneManager.GetActiveScene().name == "MainMenu", 3f));

		GameHost.Play("wait 0.5", "click New game");
		Assert.True(GameHost.RunUntil(() => SceneManager.GetActiveScene().name == "DayStart" && GameManager.State != null, 10f));
		DayStartScreen.ShowEnding();
		Assert.True(GameHost.RunUntil(() => EndingVideo.Instance != null, 15f));
		GameHost.Run(1f);
		GameHost.PointerClick(EndingVideo.Instance.GetComponentInChildren<SkipButton>());
		Assert.True(GameHost.RunUntil(() => SceneManager.GetActiveScene().name == "MainMenu", 3f));
	}

	[Fact]
	public void CreditsSceneWritesEachFormatAndEndsInTheMainMenu()
	{
		GameHost.Reset();
		GameHost.Load("Credits");

		Assert.Contains(Object.FindObjectsOfType<TextMeshProUGUI>(), t => t.text == "<b>Credits</b>\nMade by the development team\n<b>Thank you for playing</b>\n".Replace("\n", System.Environment.NewLine));
		GameHost.Play("click Back");
		Assert.True(GameHost.RunUntil(() => SceneManager.GetActiveScene().name == "MainMenu", 5f));
	}

	[Fact]
	public void WeatherIsReadByDay()
	{
		GameHost.Reset();

		Assert.Equal(GameParametersDatabase.Instance.NumDays, WeatherDatabase.Instance.Items.Length);
		Assert.Equal(WeatherTypes.None, WeatherDatabase.Instance[1].Type);
		Assert.Equal(WeatherTypes.Rain, WeatherDatabase.Instance[9].Type);
		Assert.Equal(WeatherTypes.Snow, WeatherDatabase.Instance[154].Type);
	}

	[Fact]
	public void PoliceRadioSoundsForANewCallAndForUnitsSent()
	{
		GameHost.StartNewGame();
		GameHost.Load("Map");
		var radio = Object.FindObjectOfType<MapSoundManager>().GetComponentInChildren<AudioSource>();
		var cards = Object.FindObjectsOfType<CallListItem>();
		GameHost.Run(0.1f);
		Assert.False(radio.isPlaying);

		// The day's first crime comes in: static over the map.
		Assert.True(GameHost.RunUntil(() => Object.FindObjectsOfType<CallListItem>().Length > cards.Length, 5f));
		Assert.True(radio.isPlaying);
		Assert.True(GameHost.RunUntil(() => !radio.isPlaying, 2f));

		// Two officers sent from its window: the departure cue.
		Object.FindObjectsOfType<CallListItem>().Except(cards).Single().GetComponent<Button>().onClick.Invoke();
		Assert.True(GameHost.RunUntil(() => DispatchWindow.CurrentDispatch.CompletelyOpen, 2f));
		var officers = Object.FindObjectsOfType<ResourceCard>().Where(c => c.Resource is Employee e && GameManager.State.Employees.CurrentShiftCops.Contains(e)).Take(2).ToList();
		officers.ForEach(GameHost.PointerClick);
		GameHost.Play("wait 0.1", "click SendButton");
		Assert.True(radio.isPlaying);
	}

	[Fact]
	public void MapRoomLightFollowsTheGameClock()
	{
		GameHost.StartNewGame();
		GameHost.Load("Map");
		var room = RoomAnimator();
		GameHost.Run(0.1f);
		Assert.Equal(1f, room.GetFloat("DayNightSpeed"));
		Assert.False(room.GetBool("CurtainsOpen"));
		Assert.False(room.GetBool("Lamp"));

		// The curtains open early in the shift; the lamp comes on as it gets dark, and the curtains close at night.
		Assert.True(GameHost.RunUntil(() => room.GetBool("CurtainsOpen"), 3f));
		Assert.True(GameManager.State.HoursPassed > 0.1f);
		GameManager.TimeScale = 100f;
		Assert.True(GameHost.RunUntil(() => GameManager.State.IsGettingDark, 5f));
		Assert.Equal(100f, room.GetFloat("DayNightSpeed"));
		GameHost.Run(0.05f);
		Assert.True(room.GetBool("Lamp"));
		Assert.True(room.GetBool("CurtainsOpen"));
		Assert.True(GameHost.RunUntil(() => !GameManager.State.IsDay, 5f));
		GameHost.Run(0.05f);
		Assert.False(room.GetBool("CurtainsOpen"));

		// An hour after the shift the clock stops, and so does the light.
		Assert.True(GameHost.RunUntil(() => GameManager.State.ShouldStopTime, 5f));
		GameHost.Run(0.05f);
		Assert.Equal(0f, room.GetFloat("DayNightSpeed"));
	}

	[Fact]
	public void RainFallsOnTheMapOnlyInsideItsDaysWindow()
	{
		GameHost.StartNewGame();
		// Day 9 rains from 12:00 to 16:00.
		while (GameManager.State.Day < 9)
		{
			GameManager.InitializeNewDay();
		}
		GameHost.Load("Map");
		var rain = Object.FindObjectOfType<RainManager>();
		var room = RoomAnimator();
		GameHost.Run(0.5f);
		Assert.False(rain.IsRaining);

		GameManager.TimeScale = 10f;
		Assert.True(GameHost.RunUntil(() => rain.IsRaining, 10f));
		Assert.Equal(12, GameManager.State.TimeOfDay.Hour);
		// The first thunder comes five seconds into the rain.
		GameManager.TimeScale = 1f;
		Assert.False(room.GetBool("Lightning"));
		Assert.True(GameHost.RunUntil(() => room.GetBool("Lightning"), 6f));
		GameManager.TimeScale = 10f;
		Assert.True(GameHost.RunUntil(() => !rain.IsRaining, 10f));
		Assert.Equal(16, GameManager.State.TimeOfDay.Hour);
	}

	[Fact]
	public void TheMapRoomsChristmasTreeStandsFromItsDayOn()
	{
		GameHost.StartNewGame();
		foreach (int day in new[] { GameParametersDatabase.Instance.ChristmasTreeLightsStartingDay - 1, GameParametersDatabase.Instance.ChristmasTreeLightsStartingDay })
		{
			GameManager.State.Day = day;
			GameHost.Load("Map");
			GameHost.Run(0.1f);
			Assert.Equal(day == GameParametersDatabase.Instance.ChristmasTreeLightsStartingDay, Object.FindObjectsOfType<ChristmasTree>(true).Single().gameObject.activeSelf);
		}
	}

	/// <summary>The map room's light and curtains.</summary>
	private static Animator RoomAnimator()
	{
		return (Animator)typeof(MapDayNightCycle).GetField("Animator", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(Object.FindObjectOfType<MapDayNightCycle>());
	}

	[Fact]
	public void AnOpenBuildingLightsUpWhileHoveredAndAClosedOneStaysDark()
	{
		GameHost.StartNewGame();
		// The Church has come to the player; the mafia's building is not open on the first day.
		GameManager.State.Church.IsAvailable = true;
		GameHost.Load("Map");
		var church = Object.FindObjectOfType<ChurchBuildingOnTheMap>();
		var mafia = Object.FindObjectOfType<MafiaBuildingOnMap>();
		Assert.True(GameHost.RunUntil(() => church.Interactable, 5f));
		GameHost.Run(0.6f);
		Assert.Equal(0.1f, Glow(church), 3);
		Assert.Equal(0f, Glow(mafia));

		// The pointer over each: the open one glows brighter over half a second, the closed one stays dark.
		Point(church, true);
		Point(mafia, true);
		GameHost.Run(0.25f);
		Assert.InRange(Glow(church), 0.15f, 0.35f);
		GameHost.Run(0.35f);
		Assert.Equal(0.4f, Glow(church), 3);
		Assert.Equal(0f, Glow(mafia));

		Point(church, false);
		GameHost.Run(0.6f);
		Assert.Equal(0.1f, Glow(church), 3);
	}

	/// <summary>The emission of a building's 3D model.</summary>
	private static float Glow(ClickableBuilding building)
	{
		var item = building.GetComponentInChildren<Map3DItemMaterial>();
		var material = (Material)typeof(Map3DItemMaterial).GetField("Material", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(item);
		return material.GetColor("_EmissionColor").r;
	}

	private static void Point(ClickableBuilding building, bool over)
	{
		var data = new PointerEventData(EventSystem.current);
		if (over)
		{
			ExecuteEvents.Execute<IPointerEnterHandler>(building.gameObject, data, (h, d) => h.OnPointerEnter((PointerEventData)d));
		}
		else
		{
			ExecuteEvents.Execute<IPointerExitHandler>(building.gameObject, data, (h, d) => h.OnPointerExit((PointerEventData)d));
		}
	}
}
