using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class EventsTests
{
	/// <summary>A new game moved on to the given day, as the day screen does each morning.</summary>
	private static GameState NewGameOnDay(int day)
	{
		GameHost.Reset();
		GameManager.NewGame();
		GameManager.InitializeNewDay();
		GameManager.State.Day = day - 1;
		GameManager.InitializeNewDay();
		return GameManager.State;
	}

	/// <summary>
	/// Day 12's riot played on the map: two officers sent (one of them put up for blame), the totems bought at 800 each
	/// while the shop is open, the quest's option obeying the mayor clicked, and the prosecutor's letter that follows read and
	/// closed, which schedules the hearing; then moved on to the hearing's day. Returns the event.
	/// </summary>
	private static SpecialEvent HearingDay(params TotemTypes[] totems)
	{
		var state = NewGameOnDay(12);
		GameHost.Load("Map");
		Assert.True(RunClosingMessages(() => RiotDispatchWindow.Instance.CompletelyOpen, 30f));
		Assert.All(ClickIntoSlots(Object.FindObjectsOfType<ResourceCard>().Where(c => c.Resource is Employee e && e.Type == ResourceTypes.Officer).Take(2).ToArray()), Assert.True);
		ClickSend();
		Assert.True(GameHost.RunUntil(() => TotemShopWindow.Instance.IsOpen, 2f));
		var hearing = state.SpecialEvents.TodayEvent;
		foreach (var totem in totems)
		{
			state.SpecialEvents.BuyTotem(totem, 800);
		}
		TotemShopWindow.Instance.Close();

		GameManager.TimeScale = 10f;
		Assert.True(RunClosingMessages(() => RiotTextQuestWindow.Instance.CompletelyOpen, 20f));
		// The options come in random order; the first of the data's is obeying the mayor.
		GameHost.Play("click " + TextDatabase.GetLocalizedText("SPECIALEVENT001_OPTION1"), "wait 0.5");
		Assert.Equal(BacklogItemProgress.Success, state.Backlog.Single(m => m.Title == hearing.Title).Progress);
		Assert.Empty(state.SpecialEvents.ScheduledHearings);
		// The letter comes 13 hours into the shift (the quest's close set the time back to its normal speed).
		GameManager.TimeScale = 20f;
		OpenMessage(hearing.Title);
		Assert.True(GameHost.RunUntil(() => GenericMessageWindow.Instance.CompletelyOpen, 2f));
		GameHost.Play("click GenericMessageWindow(Clone)/CloseButton", "wait 0.5");
		Assert.Same(hearing, Assert.Single(state.SpecialEvents.ScheduledHearings));

		state.Day = hearing.HearingDay - 1;
		GameManager.InitializeNewDay();
		return hearing;
	}

	private static PCAnswerButton[] Answers()
	{
		return Object.FindObjectsOfType<PCAnswerButton>().Where(b => b.gameObject.activeInHierarchy).OrderBy(b => b.AnswerIndex).ToArray();
	}

	/// <summary>Clicks the hearing's answer button of that number (from 0), as the player does.</summary>
	private static void ClickAnswer(int index)
	{
		GameHost.Play("click PCAnswerButton(Clone) #" + (index + 1));
	}

	/// <summary>Runs the day, closing whatever message comes up as a player would, and keeping on duty the staff who ask for the
	/// day off (a random excuse), until the condition holds.</summary>
	private static bool RunClosingMessages(System.Func<bool> condition, float maxSeconds)
	{
		return GameHost.RunUntil(() =>
		{
			if (condition()) return true;
			var top = WindowManager.TopMostWindow;
			if (top is GenericMessageWindow && top.CompletelyOpen) top.Close();
			if (top is ComplaintWindow && top.CompletelyOpen) GameHost.Play("click ComplaintWindow(Clone)/No");
			return false;
		}, maxSeconds);
	}

	/// <summary>Clicks the cards, one by one, into the open dispatch window: whether each went into a slot.</summary>
	private static bool[] ClickIntoSlots(params ResourceCard[] cards)
	{
		return cards.Select(c => { GameHost.PointerClick(c); return c.GetComponentInParent<ResourceSlot>() != null; }).ToArray();
	}

	/// <summary>Clicks the open dispatch window's Send button.</summary>
	private static void ClickSend()
	{
		GameHost.Play("wait 0.1", "click SendButton");
	}

	[Fact]
	public void PressConferenceAnswersChangeLoyaltiesAndTomorrowsPaperThenTheShiftStarts()
	{
		var state = NewGameOnDay(68);
		state.PressConference.SchedulePressConference(GameParametersDatabase.Instance.SerialKillerStartPressConference);
		GameManager.InitializeNewDay();
		Assert.True(state.PressConference.HasPressConference);
		int chl = state.CityHall.Loyalty, ml = state.Mafia.Loyalty;

		GameHost.Load("PressConference");
		Assert.True(GameHost.RunUntil(() => Answers().Length == 3, 2f));
		GameHost.Click(Answers()[0]);
		Assert.True(GameHost.RunUntil(() => Answers().Length == 2, 10f));
		GameHost.Click(Answers()[1]);
		Assert.True(GameHost.RunUntil(() => SceneManager.GetActiveScene().name == "ShiftStart", 15f));

		Assert.Equal(chl + 5 - 5, state.CityHall.Loyalty);
		Assert.Equal(ml + 5, state.Mafia.Loyalty);
		Assert.Equal(3f, state.HoursPassed);
		state.Newspapers.InitializeNewDay();
		Assert.Equal(TextDatabase.GetLocalizedText("NEWS0004_TEXT"), state.Newspapers.GetNewspaperTitle(NewspaperTypes.TheFact));
	}

	[Fact]
	public void HearingOffersOnlyTheBoughtTotemsAnswerAndItsChoiceReachesTheMafiaAndThePapers()
	{
		var hearing = HearingDay(TotemTypes.BlameMafia);
		var state = GameManager.State;
		Assert.Same(hearing, state.SpecialEvents.Hearing);
		int ml = state.Mafia.Loyalty;

		GameHost.Load("Hearing");
		Assert.True(GameHost.RunUntil(() => Answers().Length == 2, 2f));
		ClickAnswer(1);
		Assert.True(GameHost.RunUntil(() => Answers().Length == 4, 10f));
		var answers = Answers();
		Assert.Equal(new[] { true, true, true, false }, answers.Select(a => a.IsInteractable).ToArray());
		ClickAnswer(1);
		Assert.True(GameHost.RunUntil(() => SceneManager.GetActiveScene().name == "DayStart", 15f));

		Assert.Equal(ml + 10, state.Mafia.Loyalty);
		Assert.Equal(20, state.Day);
		Assert.Equal(TextDatabase.GetLocalizedText("NEWS0006_TEXT"), state.Newspapers.GetNewspaperTitle(NewspaperTypes.FreeburgTribune));
	}

	[Fact]
	public void TakingTheBlameAtTheHearingEndsTheGame()
	{
		HearingDay();

		GameHost.Load("Hearing");
		Assert.True(GameHost.RunUntil(() => Answers().Length == 2, 2f));
		ClickAnswer(0);
		Assert.True(GameHost.RunUntil(() => Answers().Length == 4, 10f));
		ClickAnswer(0);
		Assert.True(GameHost.RunUntil(() => Object.FindObjectOfType<GameOverWindow>() != null && Object.FindObjectOfType<GameOverWindow>().IsOpen, 10f));
		Assert.Equal("Hearing", SceneManager.GetActiveScene().name);
		GameHost.Play("click GameOverWindow(Clone)/MainMenu");
		Assert.True(GameHost.RunUntil(() => SceneManager.GetActiveScene().name == "MainMenu", 5f));
		Assert.Null(GameManager.State);
	}

	/// <summary>The first climax day on the map, with the given side's roster.</summary>
	private static GameState ClimaxDayOnTheMap(bool supportRogers)
	{
		var state = NewGameOnDay(GameParametersDatabase.Instance.ClimaxStartingDay);
		GameHost.Load("Map");
		GameHost.Run(1f);
		state.Climax.ChooseSides(supportRogers);
		// The day's tutorial message, just after its first mission, is read before the planning.
		Assert.True(RunClosingMessages(() => state.HoursPassed > 1f && WindowManager.TopMostWindow == null, 20f));
		return state;
	}

	/// <summary>The final climax day on the map (Rogers' roster), its shift over: only then can the assault be launched.</summary>
	private static GameState FinalClimaxDayAfterTheShift()
	{
		var state = NewGameOnDay(GameParametersDatabase.Instance.ClimaxEndDay);
		GameHost.Load("Map");
		GameManager.TimeScale = 60f;
		Assert.True(RunClosingMessages(() => state.ShiftFinished, 60f));
		GameManager.TimeScale = 1f;
		return state;
	}

	/// <summary>Places every unit of the roster on the slot the plan expects of its type, then moves the given ones.</summary>
	private static void PlaceUnits(ClimaxEvent climax, AssaultSlots wrongSlot, int numWrong)
	{
		var expected = ClimaxAssaultDatabase.Instance.GetItemsForPlan(climax.AssaultPlan)
			.SelectMany(d => new[] { d.Unit1, d.Unit2, d.Unit3 }.Select(u => (d.Slot, u))).ToList();
		foreach (var unit in climax.Units)
		{
			var match = expected.FirstOrDefault(e => e.u == unit.UnitType);
			unit.CurrentSlot = match.u == unit.UnitType ? match.Slot : AssaultSlots.ArmoredVehicle1;
			if (match.u == unit.UnitType) expected.Remove(match);
		}
		foreach (var unit in climax.Units.Where(u => u.CurrentSlot != wrongSlot && u.CurrentSlot != AssaultSlots.ArmoredVehicle1).Take(numWrong))
		{
			unit.CurrentSlot = wrongSlot;
		}
	}

	private static T Field<T>(object holder, string name)
	{
		return (T)holder.GetType().GetField(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(holder);
	}

	/// <summary>
	/// The map's assault button, clicked as the player does. The screen's first opening brings its tutorials, each closed by
	/// its button: its message, then the team lead's description with a message, then the armoured vehicle's.
	/// </summary>
	private static void OpenAssaultScreen()
	{
		bool first = !GameSettings.Current.Tutorial.AssaultScreenShown;
		GameHost.PointerClick(Object.FindObjectOfType<AssaultButton>());
		Assert.True(GameHost.RunUntil(() => AssaultScreen.Instance.CompletelyOpen, 2f));
		if (first)
		{
			Assert.Contains(TextDatabase.GetLocalizedText("ClimaxTutorialTitle2"), GameHost.Play("wait 1", "show GenericTutorialSingletonWindow"));
			GameHost.Play("click Proceed", "wait 1", "click Proceed", "click AssaultUnitDescriptionWindow(Clone)/CloseButton", "wait 1",
				"click Proceed", "click AssaultUnitDescriptionWindow(Clone)/CloseButton", "wait 1");
			Assert.False(GenericTutorialSingletonWindow.Instance.IsOpen || AssaultUnitDescriptionWindow.Instance.IsOpen);
		}
	}

	/// <summary>
	/// Places a unit as a player with the stick does: with the gamepad in use a click on the squad list's stack of the type
	/// picks one up, the stick steers it onto the slot's marker (750 canvas units a second at full tilt), Submit drops it there.
	/// </summary>
	private static void PlaceUnit(AssaultUnits type, AssaultSlots slot)
	{
		var stack = Object.FindObjectsOfType<SquadListItem>().Single(i => i.gameObject.activeInHierarchy && Field<AssaultUnits>(i, "UnitType") == type);
		var marker = Object.FindObjectsOfType<AssaultMarker>().Single(m => m.gameObject.activeInHierarchy && m.SlotType == slot);
		GameHost.Play("axis Horizontal 0", "click " + stack.transform.parent.name + "/" + stack.name);
		var unit = Object.FindObjectsOfType<AssaultUnitObject>().Single(u => u.IsDragging);
		var d = marker.transform.position - stack.transform.position;
		int frames = Mathf.CeilToInt(Mathf.Max(Mathf.Abs(d.x), Mathf.Abs(d.y)) / 12.5f);
		GameHost.Play(System.FormattableString.Invariant($"axis Horizontal {d.x / (12.5f * frames)}"), System.FormattableString.Invariant($"axis Vertical {d.y / (12.5f * frames)}"),
			System.FormattableString.Invariant($"wait {frames / 60f}"), "axis Horizontal 0", "axis Vertical 0", "press Submit", "wait 0.05");
		Assert.False(unit.IsDragging);
		Assert.Equal(slot, unit.Unit.CurrentSlot);
	}

	/// <summary>Places a unit with the pointer: the squad list's stack of the type dragged onto the slot's marker.</summary>
	private static void DragUnit(AssaultUnits type, AssaultSlots slot)
	{
		var marker = Object.FindObjectsOfType<AssaultMarker>().Single(m => m.gameObject.activeInHierarchy && m.SlotType == slot);
		int placed = GameManager.State.Climax.Units.Count(u => u.UnitType == type && u.CurrentSlot == slot);
		GameHost.Play("drag NationalGuard/" + type + " " + marker.name);
		Assert.Equal(placed + 1, GameManager.State.Climax.Units.Count(u => u.UnitType == type && u.CurrentSlot == slot));
	}

	/// <summary>The screen's Assault button, then Yes to its question.</summary>
	private static void LaunchAssault()
	{
		GameHost.Play("wait 0.1", "click AssaultScreen(Clone)/AssaultButton", "wait 1", "click ConfirmationWindow(Clone)/Yes");
	}

	[Fact]
	public void DetectivesReachingAClimaxMissionUnlockItsNoteOnTheAssaultScreen()
	{
		var state = ClimaxDayOnTheMap(true);
		Assert.True(GameHost.RunUntil(() => CallCard<ClimaxAssignment>() != null, 5f));
		GameHost.Click(CallCard<ClimaxAssignment>());
		var window = Assert.IsType<ClimaxDispatchWindow>(DispatchWindow.CurrentDispatch);
		Assert.True(GameHost.RunUntil(() => DetectiveCardList.Current != null, 2f));
		var detective = Assert.Single(DetectiveCardList.Current.GetComponentsInChildren<ResourceCard>());
		Assert.Equal(new[] { true }, ClickIntoSlots(detective));
		ClickSend();
		GameManager.TimeScale = 10f;
		Assert.True(RunClosingMessages(() => state.Climax.Notes.Count == 1, 20f));
		Assert.Equal("CLIMAX1", state.Climax.Notes[0].Id);

		OpenAssaultScreen();
		var note = Assert.Single(Object.FindObjectsOfType<ClimaxNoteItem>().Where(i => i.transform.parent.GetComponent<UIGroupNavigation>() != null));
		Assert.True(note.IsNew);

		// A click on the note reads it in its window over the screen, whose button closes it.
		GameHost.Play("click " + state.Climax.Notes[0].Name, "wait 1");
		Assert.Contains("/Info: \"" + state.Climax.Notes[0].Info + "\"", GameHost.Play("show ClimaxNotesWindow"));
		Assert.False(note.IsNew);
		GameHost.Play("click ClimaxNotesWindow(Clone)/CloseButton", "wait 1");
		Assert.False(ClimaxNotesWindow.Instance.IsOpen);
	}

	[Fact]
	public void WithTheMouseAClickOnASquadStackDescribesItsUnitInAWindowOverTheAssaultScreen()
	{
		ClimaxDayOnTheMap(true);
		OpenAssaultScreen();
		GameHost.Play("mouse 0 0", "click NationalGuard/Sniper", "wait 1");
		Assert.Contains("/Description: \"" + AssaultUnits.Sniper.GetDescription(false) + "\"", GameHost.Play("show AssaultUnitDescriptionWindow"));
		GameHost.Play("click AssaultUnitDescriptionWindow(Clone)/CloseButton", "wait 1");
		Assert.False(AssaultUnitDescriptionWindow.Instance.IsOpen);

		// The plan's picture button shows the plan's picture over the screen until its Close.
		var plan = GameManager.State.Climax.AssaultPlan;
		GameHost.Play("click " + plan + "/Picture", "wait 1");
		var picture = plan == AssaultPlans.CityHall ? (BaseWindow)AssaultPictureCityHallWindow.Instance : AssaultPictureSlaughterHouseWindow.Instance;
		Assert.True(picture.CompletelyOpen);
		GameHost.Play("click " + picture.name + "/CloseButton", "wait 1");
		Assert.False(picture.IsOpen);
	}

	[Fact]
	public void FirstClimaxDayWithoutAChosenSideRostersRogersTwelveUnits()
	{
		var state = NewGameOnDay(GameParametersDatabase.Instance.ClimaxStartingDay);
		state.Climax.StartTheDay();
		Assert.Equal(AssaultPlans.SlaughterHouse, state.Climax.AssaultPlan);
		Assert.Equal(12, state.Climax.Units.Count);
		Assert.All(state.Climax.Units, u => Assert.Equal(AssaultSlots.None, u.CurrentSlot));
	}

	[Fact]
	public void WonAssaultShowsTheLetterAndLeadsToTheNextDay()
	{
		var state = FinalClimaxDayAfterTheShift();
		OpenAssaultScreen();
		try
		{
			// Each slot gets the units the plan expects there, the armoured vehicle its own marker.
			foreach (var slot in ClimaxAssaultDatabase.Instance.GetItemsForPlan(state.Climax.AssaultPlan))
			{
				foreach (var type in new[] { slot.Unit1, slot.Unit2, slot.Unit3 }.Where(u => u != AssaultUnits.None))
				{
					PlaceUnit(type, slot.Slot);
				}
			}
			PlaceUnit(AssaultUnits.ArmoredVehicle, AssaultSlots.ArmoredVehicle1);
		}
		finally
		{
			Rewired.ReInput.SetLastActiveController(Rewired.ControllerType.Mouse);
		}
		LaunchAssault();
		Assert.True(RunClosingMessages(() => ClimaxLetterWindow.Instance.IsOpen, 15f));
		Assert.True(state.Climax.Won);
		GameHost.Play("wait 1", "click ClimaxLetterWindow(Clone)/CloseButton");
		Assert.True(GameHost.RunUntil(() => SceneManager.GetActiveScene().name == "DayStart", 10f));
		Assert.Equal(GameParametersDatabase.Instance.ClimaxEndDay + 1, GameManager.State.Day);
	}

	[Fact]
	public void LostAssaultOffersRetryWhichRestoresThePlan()
	{
		var state = FinalClimaxDayAfterTheShift();
		OpenAssaultScreen();
		// With the pointer, most units go onto the wrong markers.
		foreach (var (type, slot) in new[] { (AssaultUnits.Sniper, AssaultSlots.Slot1), (AssaultUnits.Sniper, AssaultSlots.Slot1), (AssaultUnits.Assault, AssaultSlots.Slot1),
			(AssaultUnits.Assault, AssaultSlots.Slot2), (AssaultUnits.Assault, AssaultSlots.Slot2), (AssaultUnits.Assault, AssaultSlots.Slot2),
			(AssaultUnits.Breacher, AssaultSlots.Slot3), (AssaultUnits.Breacher, AssaultSlots.Slot3), (AssaultUnits.Breacher, AssaultSlots.Slot3),
			(AssaultUnits.TeamLead, AssaultSlots.Slot4), (AssaultUnits.Assault, AssaultSlots.Slot4), (AssaultUnits.ArmoredVehicle, AssaultSlots.ArmoredVehicle1) })
		{
			DragUnit(type, slot);
		}
		LaunchAssault();
		Assert.True(GameHost.RunUntil(() => AssaultFailedWindow.Instance.IsOpen, 60f));
		Assert.False(state.Climax.Won);
		// The window says what it asks.
		Assert.Contains("/Message: \"" + TextDatabase.GetLocalizedText("AssaultFailedMessage") + "\"", GameHost.Play("show AssaultFailedWindow"));

		GameHost.Play("click AssaultFailedWindow(Clone)/RetryButton");
		Assert.True(GameHost.RunUntil(() => !AssaultFailedWindow.Instance.IsOpen, 5f));
		Assert.Equal("Map", SceneManager.GetActiveScene().name);
		Assert.All(state.Climax.Units, u => Assert.NotEqual(AssaultSlots.None, u.CurrentSlot));

		// Clear All takes the placed units back to the squad list.
		GameHost.Play("click ClearAllButton");
		Assert.All(state.Climax.Units, u => Assert.Equal(AssaultSlots.None, u.CurrentSlot));
	}

	[Fact]
	public void SerialKillerStartDayOpensTheInvestigationWithTheFirstMurder()
	{
		var state = NewGameOnDay(GameParametersDatabase.Instance.SerialKillerStartDay);
		Assert.False(state.SerialKiller.StartedInvestigation);
		GameHost.Load("Map");
		GameHost.Run(1f);
		Assert.True(state.SerialKiller.IsInvestigating);
		var murder = Assert.Single(state.SerialKiller.Murders);
		Assert.Equal("MURDER1", murder.Id);
		Assert.Equal(1, murder.Number);
	}

	[Fact]
	public void SerialKillerEndConferenceFollowsTheSuspectAndTheFeds()
	{
		var state = NewGameOnDay(GameParametersDatabase.Instance.SerialKillerDeadline);
		state.SerialKiller.IsCollaboaratingWithFeds = true;
		state.SerialKiller.ScheduleEndPressConference();
		GameManager.InitializeNewDay();
		Assert.Equal(TextDatabase.GetLocalizedText("PRESS0005_QUESTION"), Assert.Single(state.PressConference.Questions).Question);

		state.SerialKiller.IsCollaboaratingWithFeds = false;
		state.SerialKiller.SuspectFound = true;
		state.SerialKiller.ScheduleEndPressConference();
		GameManager.InitializeNewDay();
		Assert.Equal(TextDatabase.GetLocalizedText("PRESS0003_QUESTION"), Assert.Single(state.PressConference.Questions).Question);
	}

	[Fact]
	public void AssaultScoresEachExpectedUnitOncePerSlotAgainstTheMafiaDealThreshold()
	{
		var state = NewGameOnDay(GameParametersDatabase.Instance.ClimaxStartingDay);
		var climax = state.Climax;
		climax.ChooseSides(false);

		// CityHall plan: 12 expected units, the Kendrick-dead threshold is 10 and the alive one 8.
		PlaceUnits(climax, AssaultSlots.Slot1, 2);
		climax.CalculateResults();
		Assert.True(climax.Won);

		PlaceUnits(climax, AssaultSlots.Slot4, 3);
		climax.CalculateResults();
		Assert.False(climax.Won);

		state.Mafia.OnJackAcceptedToWorkForMafia(true);
		climax.CalculateResults();
		Assert.True(climax.Won);

		// A unit on no slot scores nothing, and a slot's empty column matches no unit.
		climax.ChooseSides(true);
		PlaceUnits(climax, AssaultSlots.None, 4);
		climax.CalculateResults();
		Assert.False(climax.Won);
	}

	[Fact]
	public void SpecialAssignmentDeadlineNamesTheLastDayAndTurnsOverdueTheDayAfter()
	{
		var state = NewGameOnDay(8);
		var assignment = new SpecialAssignment();
		assignment.Initialize(SpecialAssignmentDatabase.Instance["SPECIALASSIGNMENT001"]);
		Assert.Contains(GameParametersDatabase.Instance.StartingDate.AddDays(10 - 1).ToString("MMMM d"), assignment.Message);

		state.Day = 9;
		Assert.False(assignment.IsOverdueSoon);
		state.Day = 10;
		Assert.True(assignment.IsOverdueSoon);
		Assert.False(assignment.IsOverdue);
		state.Day = 11;
		Assert.True(assignment.IsOverdue);
	}

	[Fact]
	public void UnmetCityHallAssignmentIsRemindedOnItsLastDayAndItsFailureReportClosesOffTheMap()
	{
		var state = NewGameOnDay(8);
		GameHost.Load("Map");
		GameHost.Run(1f);
		string title = TextDatabase.GetLocalizedText("SPECIALASSIGNMENT001_TITLE");

		state.Day = 9;
		GameManager.InitializeNewDay();
		GameHost.Load("Map");
		OpenMessage(title);
		Assert.True(GameHost.RunUntil(() => GenericMessageWindow.Instance.CompletelyOpen, 2f));
		string shown = GameHost.Play("show GenericMessageWindow");
		Assert.Contains("/Message: \"" + TextDatabase.GetLocalizedText("SPECIALASSIGNMENT001_WARNING") + "\"", shown);
		// The officer card template is not listed beside the message.
		Assert.DoesNotContain("Template", shown);
		GenericMessageWindow.Instance.Close();

		GameManager.InitializeNewDay();
		GameHost.Load("Map");
		OpenMessage(title);
		var report = SpecialAssignmentReportWindow.Instance;
		Assert.True(GameHost.RunUntil(() => report.CompletelyOpen, 2f));
		GameHost.Run(1.5f);
		string screen = GameHost.Play("show SpecialAssignmentReportWindow");
		Assert.Contains(TextDatabase.GetLocalizedText("AssignmentFailedMessage"), screen);
		Assert.Contains(TextDatabase.GetLocalizedText("AssignmentFailedTitle"), screen);
		GameHost.Play("click SpecialAssignmentReportWindow(Clone)/CloseButton");
		Assert.True(GameHost.RunUntil(() => !report.IsOpen, 2f));
		Assert.Null(WindowManager.TopMostWindow);
	}

	[Fact]
	public void MayorsOrderPutsARiotOnTheMapAndRefusingItCostsCityHallsLoyalty()
	{
		var state = NewGameOnDay(12);
		int chl = state.CityHall.Loyalty;
		string title = TextDatabase.GetLocalizedText("SPECIALEVENT001_TITLE");
		GameHost.Load("Map");
		Assert.True(RunClosingMessages(() => state.Backlog.Any(m => m.Title == title), 20f));
		var order = state.Backlog.Single(m => m.Title == title);
		Assert.Equal(BacklogItemProgress.InProgress, order.Progress);

		Assert.True(RunClosingMessages(() => RiotDispatchWindow.Instance.IsOpen, 30f));
		GameHost.Play("click CloseButton");
		ConfirmationWindow.Instance.OnYes();
		GameHost.Run(1f);

		Assert.False(RiotDispatchWindow.Instance.IsOpen);
		Assert.Equal(chl - 10, state.CityHall.Loyalty);
		Assert.Equal(BacklogItemProgress.Fail, order.Progress);
	}

	[Fact]
	public void OfficersSentToTheRiotPutOneUpForBlameOfferTheTotemsAndDisobeyingTheMayorDisappointsHimLater()
	{
		var state = NewGameOnDay(12);
		string title = TextDatabase.GetLocalizedText("SPECIALEVENT001_TITLE");
		GameHost.Load("Map");
		Assert.True(RunClosingMessages(() => RiotDispatchWindow.Instance.CompletelyOpen, 30f));
		var cards = Object.FindObjectsOfType<ResourceCard>().Where(c => c.Resource is Employee e && e.Type == ResourceTypes.Officer).Take(3).ToArray();
		Assert.Equal(new[] { true, true, false }, ClickIntoSlots(cards));
		ClickSend();
		Assert.True(GameHost.RunUntil(() => TotemShopWindow.Instance.IsOpen, 2f));
		Assert.NotNull(state.SpecialEvents.TodayEvent.OfficerToBlame);
		TotemShopWindow.Instance.Close();

		GameManager.TimeScale = 10f;
		Assert.True(RunClosingMessages(() => RiotTextQuestWindow.Instance.CompletelyOpen, 20f));
		// The options come in random order; the second of the data's is disobeying the mayor.
		GameHost.Play("click " + TextDatabase.GetLocalizedText("SPECIALEVENT001_OPTION2"), "wait 0.5");
		Assert.Equal(BacklogItemProgress.Fail, state.Backlog.Single(m => m.Title == title).Progress);

		// The mayor's disappointment comes 13 hours into the shift, and City Hall's loyalty drops only then.
		int chl = state.CityHall.Loyalty;
		GameManager.TimeScale = 20f;
		OpenMessage(title);
		Assert.True(GameHost.RunUntil(() => GenericMessageWindow.Instance.CompletelyOpen, 2f));
		Assert.Contains("/Message: \"" + TextDatabase.GetLocalizedText("SpecialEventDisobeyMessage") + "\"", GameHost.Play("show GenericMessageWindow"));
		Assert.Equal(chl - 10, state.CityHall.Loyalty);
		Assert.Empty(state.SpecialEvents.ScheduledHearings);
	}

	private static string[] Titles(BacklogDayItem day)
	{
		// The day's message template sits beside its list, as laid out in the editor.
		return day.GetComponentsInChildren<BacklogMessageItem>().Where(m => m.transform.parent != day.transform)
			.OrderBy(m => m.transform.GetSiblingIndex())
			.Select(m => m.GetComponentInChildren<TMPro.TextMeshProUGUI>().text).ToArray();
	}

	[Fact]
	public void BacklogGroupsMessagesByDayNewestFirstWithoutRepeatsWhenShownAgain()
	{
		var state = NewGameOnDay(4);
		state.Backlog.AddMessage(new BacklogMessage { Day = 3, Title = "A" });
		state.Backlog.AddMessage(new BacklogMessage { Day = 3, Title = "B" });
		state.Backlog.AddMessage(new BacklogMessage { Day = 4, Title = "C" });

		var tab = Object.Instantiate(Resources.Load<BacklogTab>("Prefabs/BacklogTab"));
		GameHost.Run(0.1f);
		state.Backlog.AddMessage(new BacklogMessage { Day = 4, Title = "D" });
		tab.gameObject.SetActive(false);
		tab.gameObject.SetActive(true);

		var days = tab.GetComponentsInChildren<BacklogDayItem>().Where(d => d.Day != 0).OrderBy(d => d.transform.GetSiblingIndex()).ToArray();
		Assert.Equal(new[] { 4, 3 }, days.Select(d => d.Day).ToArray());
		Assert.Equal(new[] { "D", "C" }, Titles(days[0]));
		Assert.Equal(new[] { "B", "A" }, Titles(days[1]));
	}

	[Fact]
	public void MurderSceneReportLeadsToTheKillersMessageWhoseReadingFindsTheClue()
	{
		var state = NewGameOnDay(GameParametersDatabase.Instance.SerialKillerStartDay + 2);
		GameHost.Load("Map");
		GameHost.Run(0.5f);
		var murder = new SerialKillerMurder();
		murder.Initialize(SerialKillerDatabase.Instance["MURDER2"]);
		murder.Number = 2;
		var scene = new SerialKillerMurderAssignment(murder, () => murder.FramesFound = true);

		SerialKillerFramesReportWindow.Instance.Show(scene);
		Assert.True(GameHost.RunUntil(() => SerialKillerFramesReportWindow.Instance.CompletelyOpen, 2f));
		GameHost.Play("click SerialKillerFramesReportWindow(Clone)/CloseButton");
		Assert.True(GameHost.RunUntil(() => SerialKillerMessageWindow.Instance.IsOpen, 2f));
		Assert.False(murder.ClueFound);
		GameHost.Play("click SerialKillerMessageWindow(Clone)/CloseButton");
		Assert.True(GameHost.RunUntil(() => murder.ClueFound, 2f));
		Assert.Equal(state.Day, murder.EvidenceDay);

		// Once the clue is read, a later report of the same scene shows no message again.
		SerialKillerFramesReportWindow.Instance.Show(scene);
		GameHost.Run(0.5f);
		GameHost.Play("click SerialKillerFramesReportWindow(Clone)/CloseButton");
		GameHost.Run(1f);
		Assert.False(SerialKillerMessageWindow.Instance.IsOpen);
	}

	[Fact]
	public void NewspapersPrintTheDaysTitlesThenYesterdaysEventsOrTheBoringDefault()
	{
		var state = NewGameOnDay(1);
		Assert.Equal(TextDatabase.GetLocalizedText("NEWS0001_TEXT"), state.Newspapers.GetNewspaperTitle(NewspaperTypes.TheFact));
		Assert.Equal(TextDatabase.GetLocalizedText("NEWS0003_TEXT"), state.Newspapers.GetNewspaperTitle(NewspaperTypes.FreeburgTribune));

		state.Newspapers.OnSpecialEventAction("SPECIALEVENT001", EventActions.ObeyedCityHall);
		GameManager.InitializeNewDay();
		Assert.Equal(TextDatabase.GetLocalizedText("NEWS0005_TEXT"), state.Newspapers.GetNewspaperTitle(NewspaperTypes.GoldenBird));
		Assert.Equal("Boring title: everything is OK", state.Newspapers.GetNewspaperTitle(NewspaperTypes.FreeburgTribune));

		GameManager.InitializeNewDay();
		Assert.Equal("Boring title: everything is OK", state.Newspapers.GetNewspaperTitle(NewspaperTypes.GoldenBird));
	}

	[Fact]
	public void TextQuestAnswerChosenOnTheCallWidensTheOutcomeRangeItNames()
	{
		NewGameOnDay(1);
		GameHost.Load("Map");
		GameHost.Run(0.5f);
		var crime = new Crime();
		crime.Initialize(CrimeDatabase.Instance["CRIME0002"]);
		var quest = new TextQuest(crime, TextQuestDatabase.Instance.GetTextQuestsForCall("CRIME0002").Single());
		bool answered = false;
		quest.Run(() => answered = true);
		Assert.True(GameHost.RunUntil(() => TextQuestWindow.Instance.CompletelyOpen, 2f));

		// The options come in random order: the player clicks the right one by its text.
		GameHost.Play("click " + quest.GetAnswerText(TextQuestAnswers.Right));
		Assert.True(GameHost.RunUntil(() => answered, 2f));

		float min = 50f, max = 50f;
		quest.ModifySRM(ref min, ref max);
		Assert.Equal(50f, min);
		Assert.Equal(50f + GameParametersDatabase.Instance.TextQuestRightChoiceSRMChangePercent, max);
	}

	[Fact]
	public void AcceptedInYourFaceOfferPaysAndSpoilsTheGasolineTheNextDay()
	{
		var state = NewGameOnDay(20);
		int money = state.Jack.Money;
		GameHost.Load("Map");
		GameManager.TimeScale = 20f;
		Assert.True(RunClosingMessages(() => ConfirmationWithImageWindow.Instance.IsOpen, 30f));
		ConfirmationWithImageWindow.Instance.OnYes();
		GameHost.Run(1f);

		Assert.Equal(money + 500, state.Jack.Money);
		Assert.Equal("INFACE004", Assert.Single(state.InYourFaceMissions.Missions).Id);
		Assert.False(state.BadGasoline);
		state.InYourFaceMissions.StartTheDay();
		GameManager.TimeScale = 20f;
		Assert.True(GameHost.RunUntil(() => state.BadGasoline, 30f));
	}

	[Fact]
	public void TheMayorsNephewHiredMidShiftKeepsHisCardWhenTheMapLoadsAgain()
	{
		var state = NewGameOnDay(23);
		GameHost.Load("Map");
		GameManager.TimeScale = 20f;
		Assert.True(RunClosingMessages(() => state.Employees[GameParametersDatabase.Instance.InYourFaceCopId] != null, 30f));
		var nephew = state.Employees[GameParametersDatabase.Instance.InYourFaceCopId];

		// The music room loads the map again, whose card list is built from the shift's officers.
		GameHost.Load("Map");
		Assert.True(RunClosingMessages(() => Object.FindObjectsOfType<EmployeeCard>().Any(c => c.Employee == nephew), 10f));
	}

	[Fact]
	public void AcceptedFishingTripTakesTwoOfTheShiftHomeForFiveDaysAndSaysSoAtTheirNextShiftsStart()
	{
		var state = NewGameOnDay(19);
		GameHost.Load("Map");
		// Two more officers on the shift, so that two away still leave the two it needs.
		state.Employees.HireInstantly("COP1025");
		state.Employees.HireInstantly("COP1053");
		var shift = state.Employees.CurrentShift.ToList();
		GameManager.TimeScale = 20f;
		Assert.True(RunClosingMessages(() => ConfirmationWithImageWindow.Instance.CompletelyOpen, 30f));
		Assert.Contains(TextDatabase.GetLocalizedText("INFACE002_TITLE"), GameHost.Play("show ConfirmationWithImageWindow"));
		GameHost.Play("click ConfirmationWithImageWindow(Clone)/Yes", "wait 0.5");
		Assert.Equal(GameParametersDatabase.Instance.MaxTL, state.Employees.TeamLoyalty);

		// The shift's next day (the day after is the other shift's) sends two of it home.
		GameManager.EndTheDay();
		GameManager.InitializeNewDay();
		GameManager.EndTheDay();
		GameManager.InitializeNewDay();
		var away = state.InYourFaceMissions.Missions.Single().ChosenCopIds.Select(id => state.Employees[id]).ToList();
		Assert.Equal(2, away.Count);
		Assert.All(away, e => Assert.True(shift.Contains(e) && e.SentHome));
		GameHost.Load("Map");
		var window = AbsentEmployeeWindow.Instance;
		Assert.True(RunClosingMessages(() => window.CompletelyOpen, 10f));
		var shown = GameHost.Play("show AbsentEmployeeWindow");
		Assert.Contains(string.Format(TextDatabase.GetLocalizedText("INFACE002_RESULT"), "<b>" + away[0].Surname + "</b>", "<b>" + away[1].Surname + "</b>"), shown);
		Assert.All(away, e => Assert.Contains("SurnameText: \"" + e.Surname + "\"", shown));
		// Its close lets the shift start.
		GameHost.Play("click AbsentEmployeeWindow(Clone)/CloseButton");
		Assert.True(RunClosingMessages(() => state.HoursPassed > 0, 10f));
		Assert.False(window.IsOpen);

		// They stay home on the shift's days within five days, and are back on the one after.
		for (int day = 22; day <= 27; day++)
		{
			GameManager.EndTheDay();
			GameManager.InitializeNewDay();
			Assert.All(away, e => Assert.Equal(day == 27, e.IsWorkingToday));
		}
	}

	[Fact]
	public void InspectionsQuestioningTakesTheTwoOfficersLeftWhenFewerThanThreeCanBeQuestioned()
	{
		var state = NewGameOnDay(6);
		// The inspection's fourth day schedules its second round of questioning for the afternoon.
		state.CityHall.Inspection.IsInspecting = true;
		state.CityHall.Inspection.InspectionDay = 3;
		// Two officers of the shift are left alive (fewer than two would have Jack arrested).
		var left = state.Employees.CurrentShiftCops.Take(2).ToList();
		foreach (var dead in state.Employees.CurrentShift.Except(left))
		{
			dead.IsDead = true;
		}
		var errors = new System.Collections.Generic.List<string>();
		Application.LogCallback log = (text, stack, type) => { if (type == LogType.Exception) errors.Add(text); };
		Application.logMessageReceived += log;
		try
		{
			GameHost.Load("Map");
			GameManager.TimeScale = 20f;
			Assert.True(RunClosingMessages(() => state.CityHall.Inspection.CopsForQuestioningIds.Count > 0 || errors.Count > 0, 60f));
		}
		finally
		{
			Application.logMessageReceived -= log;
		}
		Assert.Empty(errors);
		Assert.Equal(left.Select(e => e.Id).OrderBy(id => id), state.CityHall.Inspection.CopsForQuestioningIds.OrderBy(id => id));
		Assert.True(left.All(e => e.IsBeingQuestionedForInspection));
	}

	[Fact]
	public void SerialKillersMessageComesUpOnTheFirstMurderDayAndReadingItFindsTheClue()
	{
		var state = NewGameOnDay(GameParametersDatabase.Instance.SerialKillerStartDay);
		GameHost.Load("Map");
		GameManager.TimeScale = 20f;
		Assert.True(RunClosingMessages(() => SerialKillerMessageWindow.Instance.IsOpen, 30f));
		Assert.True(state.HoursPassed > 5);
		var murder = Assert.Single(state.SerialKiller.Murders);
		Assert.False(murder.ClueFound);
		GameHost.Play("click SerialKillerMessageWindow(Clone)/CloseButton");
		Assert.True(GameHost.RunUntil(() => murder.ClueFound, 2f));
		Assert.Equal(state.Day, murder.EvidenceDay);
	}

	[Fact]
	public void LastMapDayRunsFakeCallsThenRogersFinalMessageLeadsToTheNextDay()
	{
		var state = NewGameOnDay(GameParametersDatabase.Instance.NumDays - 1);
		GameHost.Load("MapLastDay");
		// The scene's music lasts the whole day (its layout gives the clip the day's length): time runs at its normal speed,
		// fast-forwarded as the map's button does (the music is kept in step with the elapsed time).
		var music = LastDayManager.Instance.GetComponentInChildren<AudioSource>();
		Assert.True(music.isPlaying);
		GameHost.Run(0.1f);
		Assert.Equal(1f, GameManager.TimeScale);
		Time.timeScale = 30;
		Assert.True(GameHost.RunUntil(() => Object.FindObjectsOfType<RouteHead>().Length > 0, 10f));
		Assert.True(GameHost.RunUntil(() => GenericMessageWindow.Instance.IsOpen, 60f));
		Assert.Contains(Object.FindObjectsOfType<TMPro.TextMeshProUGUI>(), t => t.text == TextDatabase.GetLocalizedText("FinalMessageRogersTitle"));
		GenericMessageWindow.Instance.Close();
		Assert.True(GameHost.RunUntil(() => SceneManager.GetActiveScene().name == "DayStart", 10f));
	}

	/// <summary>Clicks the map's message of that title, as the player opens it.</summary>
	private static void OpenMessage(string title)
	{
		// A message already clicked plays its exit for a second before it goes.
		System.Func<MessageListItem> item = () => Object.FindObjectsOfType<MessageListItem>().FirstOrDefault(m => m.Title == title && !m.GetComponent<Animator>().GetBool("Exit"));
		Assert.True(RunClosingMessages(() => item() != null, 20f), "No message: " + title);
		GameHost.Click(item());
	}

	[Fact]
	public void ApprovedSwatRequestOffersTheNextLevelOfEachUpgradeAndTheChosenOneIsApplied()
	{
		var state = NewGameOnDay(8);
		state.CityHall.SendARequest(new System.Collections.Generic.List<CityHallRequestTypes> { CityHallRequestTypes.SwatUpgrade });
		GameManager.InitializeNewDay();
		GameHost.Load("Map");
		OpenMessage(TextDatabase.GetLocalizedText("CityHallRequestResultMessageTitle"));
		Assert.True(GameHost.RunUntil(() => CityHallRequestResultWindow.Instance.CompletelyOpen, 2f));
		GameHost.Play("click Proceed");
		Assert.True(GameHost.RunUntil(() => SwatUpgradeWindow.Instance.CompletelyOpen, 2f));

		var items = SwatUpgradeWindow.Instance.GetComponentsInChildren<SwatUpgradeItem>();
		Assert.Equal(6, items.Length);
		Assert.Equal(2, items.Count(i => i.IsInteractable));
		var endurance = items.Single(i => i.IsInteractable && i.GetComponentInChildren<TMPro.TextMeshProUGUI>().text == SwatUpdateTypes.Endurance.GetDescription(1));
		GameHost.Click(endurance);
		Assert.Equal(1, state.Swat.EnduranceLevel);
		Assert.Equal(0, state.Swat.EffectivenessLevel);
		Assert.Equal(2, state.Swat.MaxUseCount);
		Assert.DoesNotContain(items, i => i.IsInteractable);
		Assert.True(GameHost.RunUntil(() => !SwatUpgradeWindow.Instance.IsOpen, 2f));
	}

	/// <summary>The call a card of the map's call list stands for.</summary>
	private static Assignment CallOf(CallListItem card)
	{
		return (Assignment)typeof(CallListItem).GetField("call", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(card);
	}

	/// <summary>The map's call card of that kind, once it comes in.</summary>
	private static CallListItem CallCard<T>() where T : Assignment
	{
		return Object.FindObjectsOfType<CallListItem>().FirstOrDefault(c => CallOf(c) is T);
	}

	[Fact]
	public void SideQuestTakesItsNumberOfCopsWhoComeBackChangedWithTheRewardOrItLapses()
	{
		var state = NewGameOnDay(4);
		GameHost.Load("Map");
		System.Func<System.Collections.Generic.List<ResourceCard>> officerCards = () => Object.FindObjectsOfType<ResourceCard>()
			.Where(c => c.Resource is Employee e && e.Type == ResourceTypes.Officer && state.Employees.CurrentShiftCops.Contains(e)).Take(3).ToList();
		Assert.True(RunClosingMessages(() => CallCard<SideQuest>() != null && officerCards().Count == 3, 10f));
		GameHost.Click(CallCard<SideQuest>());
		var window = Assert.IsType<SideQuestDispatchWindow>(DispatchWindow.CurrentDispatch);
		Assert.True(GameHost.RunUntil(() => window.CompletelyOpen, 2f));
		var quest = (SideQuest)window.Assignment;
		var cards = officerCards();
		Assert.Equal(new[] { true, true, false }, ClickIntoSlots(cards.ToArray()));
		var cops = cards.Take(2).Select(c => (Employee)c.Resource).ToList();
		var before = cops.Select(c => (c.Energy, c.Professionalism)).ToList();
		int money = state.Jack.Money;
		ClickSend();
		GameManager.TimeScale = 10f;

		OpenMessage(quest.Name);
		var report = SideQuestReportWindow.Instance;
		Assert.True(GameHost.RunUntil(() => report.CompletelyOpen, 2f));
		Assert.Equal(money + 300, state.Jack.Money);
		Assert.Equal(before.Select(b => (b.Energy - 1, b.Professionalism + 1)), cops.Select(c => (c.Energy, c.Professionalism)));
		Assert.Contains(report.GetComponentsInChildren<TMPro.TextMeshProUGUI>(), t => t.text == quest.ResultText && t.text.Length > 0);
		var cardsRoot = report.GetComponentsInChildren<EmployeeCardReport>().Select(c => c.transform.parent).First(p => p != report.transform);
		Assert.Equal(2, cardsRoot.childCount);
		// The first click on Close skips the card animations, the second closes.
		GameHost.Play("click SideQuestReportWindow(Clone)/Accordion/Cards/CloseButton", "wait 2", "click SideQuestReportWindow(Clone)/Accordion/Cards/CloseButton");
		Assert.True(GameHost.RunUntil(() => MoneyRecievedWindow.Instance.IsOpen, 2f));
		Assert.False(report.IsOpen);

		// Atticus' sweet war quest: nobody goes, and once its time is up it leaves the map with no report, the war lost to Atticus.
		state.Day = SideQuestDatabase.Instance[GameParametersDatabase.Instance.SweetWarQuestId].Day - 1;
		GameManager.InitializeNewDay();
		GameHost.Load("Map");
		GameManager.TimeScale = 20f;
		Assert.True(RunClosingMessages(() => CallCard<SideQuest>() != null, 30f));
		quest = (SideQuest)CallOf(CallCard<SideQuest>());
		Assert.True(RunClosingMessages(() => CallCard<SideQuest>() == null, 30f));
		Assert.True(quest.TimedOut);
		Assert.False(quest.OfficersSent);
		Assert.DoesNotContain(Object.FindObjectsOfType<MessageListItem>(), m => m.Title == quest.Name);
		Assert.True(state.Atticus.SweetWarsDone);
		Assert.False(state.Atticus.IsDefeated);
	}

	[Fact]
	public void SideQuestTwentyFourAsksBeforeClosingAndYesKeepsItsTwoCopsAtTheAcademy()
	{
		var state = NewGameOnDay(7);
		GameHost.Load("Map");
		GameManager.TimeScale = 10f;
		Assert.True(RunClosingMessages(() => CallCard<SideQuest>() != null, 10f));
		GameHost.Click(CallCard<SideQuest>());
		var window = Assert.IsType<SideQuestDispatchWindow>(DispatchWindow.CurrentDispatch);
		Assert.True(GameHost.RunUntil(() => window.CompletelyOpen, 2f));
		var quest = (SideQuest)window.Assignment;
		Assert.Equal("SIDE0024", quest.Id);
		var cards = Object.FindObjectsOfType<ResourceCard>().Where(c => c.Resource is Employee e && e.Type == ResourceTypes.Officer).Take(2).ToArray();
		Assert.All(ClickIntoSlots(cards), Assert.True);
		var cops = cards.Select(c => (Employee)c.Resource).ToList();
		ClickSend();

		OpenMessage(quest.Name);
		var report = SideQuestReportWindow.Instance;
		Assert.True(GameHost.RunUntil(() => report.CompletelyOpen, 2f));
		// The first click on Close skips the card animations; the second asks the choice instead of closing.
		GameHost.Play("click SideQuestReportWindow(Clone)/Accordion/Cards/CloseButton", "wait 2", "click SideQuestReportWindow(Clone)/Accordion/Cards/CloseButton", "wait 1");
		Assert.True(report.IsOpen);
		Assert.Contains("/Message: \"" + string.Format(TextDatabase.GetLocalizedText("SideQuest24ChoiceText"), cops[0].Surname, cops[1].Surname) + "\"", GameHost.Play("show SideQuestReportWindow"));
		GameHost.Play("click " + TextDatabase.GetLocalizedText("Yes"));
		Assert.True(GameHost.RunUntil(() => !report.IsOpen, 2f));
		Assert.All(cops, c => Assert.Equal(state.Day + 1 + 4, c.AcademyEndDay));
	}

	[Fact]
	public void CopsOnACrimeAskingForReinforcementsWaitForTheOnesSentAndGoOnTogether()
	{
		var state = NewGameOnDay(3);
		GameHost.Load("Map");
		GameManager.TimeScale = 10f;
		System.Func<System.Collections.Generic.List<ResourceCard>> officers = () => Object.FindObjectsOfType<ResourceCard>().Where(c => c.Resource is Employee e && e.Type == ResourceTypes.Officer).ToList();
		Assert.True(RunClosingMessages(() => CallCard<Crime>() != null && officers().Count >= 3, 10f));
		GameHost.Click(CallCard<Crime>());
		Assert.True(GameHost.RunUntil(() => DispatchWindow.CurrentDispatch.CompletelyOpen, 2f));
		var crime = (Crime)DispatchWindow.CurrentDispatch.Assignment;
		Assert.Equal(2, crime.NumReinforcements);
		var cards = officers();
		Assert.Equal(new[] { true }, ClickIntoSlots(cards[0]));
		ClickSend();

		var window = ReinforcementsDispatchWindow.Instance;
		Assert.True(RunClosingMessages(() => window.CompletelyOpen, 20f));
		Assert.Same(crime.Reinforcement, window.Assignment);
		// The window asks for the reinforcements; none has come yet.
		Assert.Contains("The officers ask for reinforcements.", GameHost.Play("show reinforcements"));
		// The officer on scene is no reinforcement of his own.
		Assert.Equal(new[] { false, true, true }, ClickIntoSlots(cards[0], cards[1], cards[2]));
		ClickSend();
		Assert.True(GameHost.RunUntil(() => crime.Reinforcement.OfficersSent && !crime.IsCallFinished, 1f));
		Assert.Equal(new[] { cards[0].Resource }, crime.Cops);

		Assert.True(RunClosingMessages(() => crime.IsCallFinished, 20f));
		Assert.Equal(cards.Select(c => c.Resource), crime.Cops);
	}

	[Fact]
	public void DetectivesAtTheKillersEvidenceSitesFindNothingAtAWrongOneAndTheEvidenceAtTheRightOne()
	{
		// Today's detective is kept on for tomorrow, as the shift window does, and a third is hired: the window asks for two, and
		// the first visit kills one of them.
		var state = NewGameOnDay(GameParametersDatabase.Instance.SerialKillerStartDay - 1);
		state.Employees.CurrentShiftDetectives.Single().WorksExtra = true;
		state.Employees.Candidates.Hire(state.Employees.Candidates.Candidates.First(e => e.Type == ResourceTypes.Detective), state.Shift.NextShift());
		GameManager.InitializeNewDay();
		GameHost.Load("Map");
		GameManager.TimeScale = 20f;
		Assert.True(RunClosingMessages(() => SerialKillerMessageWindow.Instance.IsOpen, 30f));
		GameHost.Play("click SerialKillerMessageWindow(Clone)/CloseButton");
		System.Func<CallListItem[]> sites = () => Object.FindObjectsOfType<CallListItem>().Where(c => CallOf(c) is SerialKillerEvidenceAssignment).ToArray();
		Assert.True(GameHost.RunUntil(() => sites().Length == 3, 2f));
		// On the killer's first day the deputy asks whether to show the investigation's tutorial; the window's No answers.
		GameSettings.Current.Tutorial.SerialKillerEnabled = true;
		System.Func<BaseWindow> question = () => Object.FindObjectsOfType<BaseWindow>().SingleOrDefault(w => w.GetType().Name == "DeputyTutorialStartWindow" && w.IsOpen);
		Assert.True(GameHost.RunUntil(() => question() != null && question().CompletelyOpen, 5f));
		Assert.Contains(TextDatabase.GetLocalizedText("SerialKillerTutorial1Message"), GameHost.Play("show DeputyTutorialStartWindow"));
		GameHost.Play("click DeputyTutorialStartWindow(Clone)/No", "wait 0.5");
		Assert.Null(question());
		Assert.False(GameSettings.Current.Tutorial.SerialKillerEnabled);
		var murder = Assert.Single(state.SerialKiller.Murders);
		var report = SerialKillerEvidenceReportWindow.Instance;
		// Three places: the player goes by the place's name on the call card, first to a wrong one.
		Assert.Equal(3, sites().Select(c => CallOf(c).Location.Name).Distinct().Count());
		int rightSite = SerialKillerDatabase.Instance["MURDER1"].RightLocationIndex;

		foreach (bool right in new[] { false, true })
		{
			GameHost.Play("click " + murder.GetLocation(right ? rightSite : rightSite % 3 + 1).Name);
			var window = Assert.IsType<SerialKillerDispatchWindow>(DispatchWindow.CurrentDispatch);
			Assert.True(GameHost.RunUntil(() => DetectiveCardList.Current != null, 2f));
			var detectives = DetectiveCardList.Current.GetComponentsInChildren<ResourceCard>().Where(c => c.Resource is Employee e && !e.IsDead).Take(2).ToArray();
			Assert.Equal(new[] { true }, ClickIntoSlots(detectives[0]));
			Assert.Contains("SendButton (off)", GameHost.Play("wait 0.1", "show SendButton"));
			Assert.Equal(new[] { true }, ClickIntoSlots(detectives[1]));
			if (right)
			{
				// The first visit cost a detective: SWAT must go along from now on.
				Assert.Equal(new[] { true }, ClickIntoSlots(Object.FindObjectsOfType<ResourceCard>().First(c => c.Resource == state.Swat)));
			}
			ClickSend();
			OpenMessage(TextDatabase.GetLocalizedText("MURDER1_TITLE"));
			Assert.True(GameHost.RunUntil(() => report.CompletelyOpen, 2f));
			Assert.Contains(report.GetComponentsInChildren<TMPro.TextMeshProUGUI>(), t => t.text == TextDatabase.GetLocalizedText(right ? "SerialKillerEvidenceFoundMessage" : "SerialKillerEvidenceNotFoundMessage"));
			Assert.Equal(right, report.GetComponentsInChildren<SVGImporter.SVGImage>().Any());
			Assert.Equal(right, murder.EvidenceFound);
			GameHost.Play("click SerialKillerEvidenceReportWindow(Clone)/CloseButton");
			Assert.True(GameHost.RunUntil(() => !report.IsOpen, 2f));
		}
		Assert.True(GameHost.RunUntil(() => sites().Length == 0, 2f));
	}

	[Fact]
	public void OfficerBlamedAtTheHearingLeavesTheForceAndTheProsecutorSaysSoTheNextDay()
	{
		var officer = HearingDay(TotemTypes.BlameOfficer).OfficerToBlame;
		var state = GameManager.State;

		GameHost.Load("Hearing");
		Assert.True(GameHost.RunUntil(() => Answers().Length == 2, 2f));
		ClickAnswer(1);
		Assert.True(GameHost.RunUntil(() => Answers().Length == 4, 10f));
		ClickAnswer(3);
		Assert.True(GameHost.RunUntil(() => SceneManager.GetActiveScene().name == "DayStart", 15f));
		Assert.DoesNotContain(officer, state.Employees.Employees);
		Assert.Contains(officer, state.Employees.FiredEmployees);

		GameHost.Load("Map");
		OpenMessage(TextDatabase.GetLocalizedText("SpecialEventOfficerUnderInvestigationMessageTitle"));
		var window = EmployeeUnderInvestigationWindow.Instance;
		Assert.True(GameHost.RunUntil(() => window.CompletelyOpen, 2f));
		Assert.Contains(window.GetComponentsInChildren<TMPro.TextMeshProUGUI>(), t => t.text == string.Format(TextDatabase.GetLocalizedText("SpecialEventOfficerUnderInvestigationMessage"), officer.FullName));
		Assert.Same(officer, window.GetComponentInChildren<EmployeeCard>().Employee);
		GameHost.Play("click EmployeeUnderInvestigationWindow(Clone)/CloseButton", "wait 0.5");
		Assert.False(window.IsOpen);
	}
}
