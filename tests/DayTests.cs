using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The day on the map, from a first day started as the game starts one (DayStart, then the Map scene).
/// </summary>
public class DayTests
{
	/// <summary>Day 1 starts at 10:00; CRIME0001 (two officers at most, score 40) comes in at 10:12.</summary>
	private const float FirstCrimeHour = 0.2f;

	private static GameState State { get { return GameManager.State; } }

	private static void StartFirstShift()
	{
		GameHost.StartNewGame();
		// The day start's story and car ride belong to their own areas; the shift starts on the map.
		GameHost.Load("Map");
	}

	/// <summary>A new game moved on to the given day, not yet started: the map is loaded next.</summary>
	private static void StartNewGameOnDay(int day)
	{
		GameHost.Reset();
		GameManager.NewGame();
		GameManager.InitializeNewDay();
		State.Day = day - 1;
		GameManager.InitializeNewDay();
	}

	private static List<CallListItem> CallCards()
	{
		return Object.FindObjectsOfType<CallListItem>().ToList();
	}

	/// <summary>Clicks the newest call card and returns the call its dispatch window opened with.</summary>
	private static Assignment OpenNewestCall(List<CallListItem> before)
	{
		CallCards().Except(before).Single().GetComponent<Button>().onClick.Invoke();
		Assert.NotNull(DispatchWindow.CurrentDispatch);
		// The player acts once the window is open.
		Assert.True(GameHost.RunUntil(() => DispatchWindow.CurrentDispatch.CompletelyOpen, 2f));
		return DispatchWindow.CurrentDispatch.Assignment;
	}

	private static Assignment WaitForFirstCrime()
	{
		var before = CallCards();
		Assert.True(GameHost.RunUntil(() => CallCards().Count > before.Count, 5f));
		return OpenNewestCall(before);
	}

	/// <summary>The map's cards of the shift's officers.</summary>
	private static List<ResourceCard> OfficerCards()
	{
		return Object.FindObjectsOfType<ResourceCard>().Where(c => c.Resource is Employee e && e.Type == ResourceTypes.Officer && State.Employees.CurrentShiftCops.Contains(e)).ToList();
	}

	/// <summary>Clicks the cards into the open window's slots, then its Send button.</summary>
	private static void Send(params ResourceCard[] cards)
	{
		foreach (var card in cards)
		{
			GameHost.PointerClick(card);
		}
		GameHost.Play("wait 0.1", "click SendButton");
	}

	[Fact]
	public void ScheduledCrimeReachesTheCallListAndTheMapAtItsHour()
	{
		StartFirstShift();
		var cards = CallCards().Count;
		var pins = Object.FindObjectsOfType<MapPin>().Length;

		Assert.True(GameHost.RunUntil(() => State.HoursPassed >= FirstCrimeHour - 0.05f, 5f));
		Assert.Equal(cards, CallCards().Count);

		Assert.True(GameHost.RunUntil(() => CallCards().Count == cards + 1, 2f));
		Assert.True(State.HoursPassed >= FirstCrimeHour - 0.001f);
		Assert.Equal(pins + 1, Object.FindObjectsOfType<MapPin>().Length);
		// Its card shows the colour of the call's stage.
		Assert.All(CallCards(), c => Assert.Equal(1f, c.transform.Find("TitleBackground").GetComponent<Image>().color.a));
		Assert.Equal("CRIME0001", OpenNewestCall(CallCards().Take(cards).ToList()).Id);
	}

	[Fact]
	public void OfficersSentArriveAndTheCrimesResultIsApplied()
	{
		StartFirstShift();
		var crime = (Crime)WaitForFirstCrime();
		// Two officer cards of the map's list go into the window's slots, and Send dispatches them.
		var cards = OfficerCards().Take(2).ToList();
		Assert.Equal(2, cards.Count);
		Send(cards.ToArray());
		Assert.True(crime.OfficersSent);
		// The jewellery shop lies beyond the second travel distance from the station: the longest trip.
		Assert.Equal(GameParametersDatabase.Instance.CallTravelDuration3, crime.TravelDuration);
		var cops = cards.Select(c => (Employee)c.Resource).ToList();
		var professionalism = cops.Select(c => c.Professionalism).ToList();
		GameManager.TimeScale = 10f;

		Assert.True(GameHost.RunUntil(() => crime.IsCallFinished, 5f));
		Assert.True(crime.OfficersArrived);
		Assert.NotEqual(CrimeResults.None, crime.Result.Result);
		Assert.Equal(1, State.CrimesSolved + State.CrimesFailed);
		Assert.True(cops.Select(c => c.Professionalism).Where((p, i) => p != professionalism[i]).Any());
		Assert.True(cops.All(c => c.IsGoingBack));

		// Its report, read from its message, tells the outcome line by line beside the officers' cards.
		var errors = new List<string>();
		Application.LogCallback log = (text, stack, type) => { if (type == LogType.Exception || type == LogType.Error) errors.Add(text); };
		Application.logMessageReceived += log;
		GameHost.Play("click " + crime.Title);
		var report = BaseWindowSingleton<CrimeReportWindow>.Instance;
		Assert.True(GameHost.RunUntil(() => report.CompletelyOpen, 2f));
		// A first close skips the report's pauses.
		GameHost.Play("click Skip");
		Assert.True(GameHost.RunUntil(() => report.GetComponentsInChildren<CrimeReportItem>().Count(i => i.name.EndsWith("(Clone)")) >= 2, 2f));
		Application.logMessageReceived -= log;
		Assert.Empty(errors);
		Assert.Equal(cops, report.GetComponentsInChildren<EmployeeCard>().Select(c => c.Employee).Where(e => e != null));

		// The loot found waits for the player's choice before the report closes.
		GameHost.Run(0.1f);
		GameHost.Play("click Proceed", "wait 0.5");
		Assert.True(report.IsOpen);
		GameHost.Play("click Give it to the Mafia to sell", "wait 1");
		Assert.False(report.IsOpen);
		Assert.Equal(crime.Result.FoundLoot, State.Mafia.Loots.Single());
	}

	[Fact]
	public void AnOfficerOnTheRoadToOneCallCannotBePutIntoAnotherWindowsSlots()
	{
		StartFirstShift();
		WaitForFirstCrime();
		var cards = OfficerCards();
		var busy = cards[0];
		Send(busy);
		Assert.True(((Employee)busy.Resource).TravelTimer > 0f);

		// City Hall's request (10:30) opens from its message; the busy officer's card stays in the list, a free one goes in.
		GameManager.TimeScale = 10f;
		Assert.True(GameHost.RunUntil(() => Object.FindObjectsOfType<MessageListItem>().Any(), 5f));
		GameManager.TimeScale = 1f;
		GameHost.PointerClick(Object.FindObjectsOfType<MessageListItem>().Single());
		var window = Assert.IsType<SendCopDispatchWindow>(DispatchWindow.CurrentDispatch);
		Assert.True(GameHost.RunUntil(() => window.CompletelyOpen, 2f));
		GameHost.PointerClick(busy);
		Assert.NotNull(busy.GetComponentInParent<MapCardList>());
		GameHost.PointerClick(cards[1]);
		Assert.Null(cards[1].GetComponentInParent<MapCardList>());
	}

	[Fact]
	public void ACallLeftAloneTimesOutWithItsWorstResult()
	{
		StartFirstShift();
		var crime = (Crime)WaitForFirstCrime();
		GameHost.Play("click CloseButton");
		GameManager.TimeScale = 10f;

		Assert.True(GameHost.RunUntil(() => crime.TimedOut, 6f));
		GameHost.Run(0.1f);
		Assert.Equal(0f, crime.RemainingTime);
		Assert.Equal(1, State.CrimesFailed);
		Assert.Equal(CrimeResults.CopsUnharmed | CrimeResults.CiviliansUnharmed, crime.Result.Result);
	}

	[Fact]
	public void UnitsOnTheRoadKeepCallsPendingAndTheDayFromEnding()
	{
		StartFirstShift();
		var button = Object.FindObjectOfType<EndTheDayButton>().GetComponent<Button>();
		GameManager.TimeScale = 100f;
		Assert.True(GameHost.RunUntil(() => State.HoursPassed >= 9.6f, 5f));
		GameManager.TimeScale = 10f;
		var late = WaitForFirstCrime();
		Assert.Equal("CRIME0007", late.Id);
		Assert.False(DayManager.Instance.HasPendingCalls);

		Send(OfficerCards().Take(2).ToArray());
		Assert.True(late.OfficersSent);
		Assert.True(DayManager.Instance.HasPendingCalls);
		GameManager.TimeScale = 5f;
		Assert.True(GameHost.RunUntil(() => State.ShiftFinished, 5f));
		GameHost.Run(1.1f);
		Assert.True(DayManager.Instance.HasPendingCalls);
		Assert.False(button.interactable);

		Assert.True(GameHost.RunUntil(() => late.OfficersArrived, 20f));
		Assert.False(DayManager.Instance.HasPendingCalls);
		GameHost.Run(1.1f);
		Assert.True(button.interactable);
	}

	[Fact]
	public void EndingTheDaySavesItAndGoesOnToTheNextDay()
	{
		// Day 5, with its case open: the detective sent to it brings new frames in the shift's last hours.
		GameHost.StartNewGame();
		while (State.Day < 5)
		{
			GameManager.InitializeNewDay();
		}
		GameHost.Load("Map");
		GameManager.TimeScale = 10f;
		Assert.True(GameHost.RunUntil(() => CallCards().Any(c => c.GetComponentInChildren<TMPro.TextMeshProUGUI>().text == "Jewellery store robbery"), 10f));
		GameHost.Play("click Jewellery store robbery", "wait 1", "click Mori", "wait 0.1", "click SendButton");
		Assert.True(GameHost.RunUntil(() => State.Investigations["INVESTIGATION0001"] != null, 5f));
		var investigation = State.Investigations["INVESTIGATION0001"];
		var button = Object.FindObjectOfType<EndTheDayButton>().GetComponent<Button>();
		var template = typeof(MessageList).GetField("MessageItemTemplate", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(MessageList.Instance);
		GameManager.TimeScale = 1000f;
		Assert.True(GameHost.RunUntil(() => State.ShiftFinished, 5f));
		GameHost.Run(1.1f);
		Assert.NotNull(investigation.NewFramesThisDay);
		Assert.True(button.interactable);
		button.onClick.Invoke();
		Assert.Equal("Map", SceneManager.GetActiveScene().name);

		// The crime reports are read first.
		Assert.True(MessageList.Instance.NumUnreadMessages > 0);
		foreach (var message in MessageList.Instance.GetComponentsInChildren<MessageListItem>().Where(m => m != template))
		{
			message.GetComponent<Button>().onClick.Invoke();
			// Once open, a close skips a report's steps and the next one closes it.
			var window = WindowManager.TopMostWindow;
			Assert.True(GameHost.RunUntil(() => { if (window.CompletelyOpen) window.Close(); return !window.IsOpen; }, 5f));
		}
		GameHost.Run(1.1f);
		Assert.Equal(0, MessageList.Instance.NumUnreadMessages);

		button.onClick.Invoke();
		// Day 5 is the last short day: its warning is read before the shift ends.
		Assert.True(GameHost.RunUntil(() =>
		{
			var top = WindowManager.TopMostWindow;
			if (top is GenericMessageWindow && top.CompletelyOpen) top.Close();
			return SceneManager.GetActiveScene().name == "ShiftEnd";
		}, 5f));
		Assert.False(GameManager.DayStarted);
		Assert.Equal(new[] { 5 }, GameManager.GameSave.FinishedDays.Select(d => d.Day));
		Assert.True(GameManager.CanLoad);

		Assert.True(GameHost.RunUntil(() => SceneManager.GetActiveScene().name == "DayStart" && State.Day == 6, 10f));
	}

	[Fact]
	public void RefusingCityHallsLendCopsRequestCostsItsLoyalty()
	{
		StartFirstShift();
		var template = typeof(MessageList).GetField("MessageItemTemplate", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(MessageList.Instance);
		var before = MessageList.Instance.GetComponentsInChildren<MessageListItem>().Where(m => m != template).ToList();
		GameManager.TimeScale = 10f;
		// SENDCOP0001 (City Hall, two officers, penalty 10) comes in at 10:30 as a message, not a call card.
		Assert.True(GameHost.RunUntil(() => MessageList.Instance.GetComponentsInChildren<MessageListItem>().Where(m => m != template).Count() > before.Count, 5f));
		Assert.True(State.HoursPassed >= 0.5f - 0.001f);
		var loyalty = State.CityHall.Loyalty;

		MessageList.Instance.GetComponentsInChildren<MessageListItem>().Where(m => m != template).Except(before).Single().GetComponent<Button>().onClick.Invoke();
		var window = DispatchWindow.CurrentDispatch;
		Assert.IsType<SendCopDispatchWindow>(window);
		var request = Assert.IsType<SendCopAssignment>(window.Assignment);
		GameHost.Play("click CloseButton");

		Assert.Equal(loyalty - 10, State.CityHall.Loyalty);
		Assert.False(request.OfficersSent);
	}

	[Fact]
	public void TheSwatCardGoesOutWithTheOfficersThroughTheCrimesWindow()
	{
		StartFirstShift();
		GameManager.TimeScale = 10f;
		// CRIME0002 (12:30) is the day's first call that takes SWAT.
		Assert.True(GameHost.RunUntil(() => State.HoursPassed >= 2.4f, 5f));
		var crime = (Crime)WaitForFirstCrime();
		Assert.True(crime.CanSendSwat);
		var swat = Object.FindObjectsOfType<ResourceCard>().First(c => c.Resource == State.Swat && c.gameObject.activeInHierarchy);
		Send(swat, OfficerCards().First());

		Assert.True(crime.HasSwat);
		Assert.Contains(State.Swat, crime.AllocatedResources);
	}

	[Fact]
	public void ThePaddyWagonTakenOnItsDayGoesOutWithTheOfficersAndIsOnTheReport()
	{
		// The giveaway day: City Hall offers the wagon as the shift starts; its brawl at 09:00 takes it.
		StartNewGameOnDay(GameParametersDatabase.Instance.PaddyWagonGiveawayDay);
		GameHost.Load("Map");
		Assert.True(GameHost.RunUntil(() => ConfirmationWithImageWindow.Instance.CompletelyOpen, 10f));
		GameHost.Play("click ConfirmationWithImageWindow(Clone)/Yes", "wait 0.5");
		GameManager.TimeScale = 10f;
		var crime = (Crime)WaitForFirstCrime();
		var wagon = Object.FindObjectsOfType<ResourceCard>().Single(c => c.Resource == State.PaddyWagon);
		Send(wagon, OfficerCards().First());
		Assert.True(crime.HasPaddyWagon);

		Assert.True(GameHost.RunUntil(() => crime.IsCallFinished, 10f));
		GameHost.Play("click " + crime.Title);
		var report = BaseWindowSingleton<CrimeReportWindow>.Instance;
		Assert.True(GameHost.RunUntil(() => report.CompletelyOpen, 2f));
		Assert.Contains(report.GetComponentsInChildren<Transform>(), t => t.name == "PaddyWagonCardTemplate(Clone)");
	}

	[Fact]
	public void FromTheSmartAssDayAtLowLoyaltyAnOfficerSentAloneToACrimeRefusesUntilAnotherGoes()
	{
		StartNewGameOnDay(GameParametersDatabase.Instance.SmartAssStartingDay);
		State.Employees.TeamLoyalty = GameParametersDatabase.Instance.SmartAssMaxTL;
		GameHost.Load("Map");
		GameManager.TimeScale = 20f;
		// The deputy's warning opens the day; the player reads and closes it.
		Assert.True(GameHost.RunUntil(() => GenericMessageWindow.Instance.CompletelyOpen, 5f));
		Assert.Contains(TextDatabase.GetLocalizedText("SmartAssDeputyMessageTitle"), GameHost.Play("show GenericMessageWindow"));
		GameHost.Play("click GenericMessageWindow(Clone)/CloseButton");
		var crime = (Crime)WaitForFirstCrime();
		Assert.True(crime.MaxCops > 1);

		var cards = OfficerCards().Take(2).ToList();
		Send(cards[0]);
		var refusal = Object.FindObjectOfType<SmartAssCopsWindow>();
		Assert.True(refusal != null && refusal.IsOpen);
		Assert.Contains("SmartAssWindow/Names: \"" + ((Employee)cards[0].Resource).Surname + "\"", GameHost.Play("show SmartAssWindow"));
		Assert.False(crime.OfficersSent);
		GameHost.Play("click SmartAssWindow/CloseButton", "wait 0.5");
		Assert.False(refusal.IsOpen);

		Send(cards[1]);
		Assert.True(crime.OfficersSent);
	}

	private class ScoredCall : Assignment
	{
		public string Pick(float score)
		{
			return GetResultByScore(new List<string> { "best", "good", "bad", "worst" }, new[] { 90, 60, 30 }, score);
		}
	}

	[Fact]
	public void TheResultIsTheFirstWhoseScoreIsReachedBarringARareFluke()
	{
		GameHost.Reset();
		var call = new ScoredCall();
		foreach (var (score, expected) in new[] { (95f, "best"), (90f, "best"), (75f, "good"), (30f, "bad"), (10f, "worst") })
		{
			var picks = Enumerable.Range(0, 1000).Select(i => call.Pick(score)).ToList();
			Assert.InRange(picks.Count(p => p == expected), 950, 1000);
			Assert.InRange(picks.Count(p => p != expected), 0, 50);
		}
	}

	[Fact]
	public void FastForwardSpeedsTheClockWhichStopsAfterTheShift()
	{
		StartFirstShift();
		var fastForward = Object.FindObjectOfType<FastForwardButton>().GetComponent<Button>();
		GameHost.Run(0.5f);
		var before = State.HoursPassed;
		GameHost.Run(1f);
		var normal = State.HoursPassed - before;

		fastForward.onClick.Invoke();
		before = State.HoursPassed;
		GameHost.Run(1f);
		Assert.True(State.HoursPassed - before > 10 * normal);
		fastForward.onClick.Invoke();
		Assert.Equal(1f, Time.timeScale);

		// The shift ends under fast forward; the next day runs at normal speed.
		fastForward.onClick.Invoke();
		GameManager.TimeScale = 1000f;
		Assert.True(GameHost.RunUntil(() => State.ShiftFinished, 5f));
		GameHost.Run(2f);
		var stopped = State.HoursPassed;
		GameHost.Run(1f);
		Assert.Equal(stopped, State.HoursPassed);
		GameManager.InitializeNewDay();
		Assert.Equal(1f, Time.timeScale);
	}
}
