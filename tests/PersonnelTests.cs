using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class PersonnelTests
{
	private static GameState State { get { return GameManager.State; } }

	private static GameParametersDatabase Parameters { get { return GameParametersDatabase.Instance; } }

	/// <summary>A new game set up to the given day, as DayStartScreen leaves it (the day not started yet).</summary>
	private static GameState NewGameOnDay(int day)
	{
		GameHost.Reset();
		GameManager.NewGame();
		GameManager.InitializeNewDay();
		if (day > 1)
		{
			// A calm staff: no one drinks or makes excuses unless a test says so.
			foreach (var employee in State.Employees.Employees)
			{
				employee.Laziness = 0;
				employee.Alcoholism = 0;
				employee.AlcoholismTendency = 0;
			}
			State.Day = day - 1;
			GameManager.InitializeNewDay();
		}
		return State;
	}

	/// <summary>The day's shift begun on the map, as ShiftStart leads to it.</summary>
	private static void StartTheShift()
	{
		GameHost.Load("Map");
		GameHost.Run(0.5f);
	}

	private static GameState StartDayOnTheMap(int day)
	{
		NewGameOnDay(day);
		StartTheShift();
		return State;
	}

	/// <summary>What a click on a list item does (its button's listener).</summary>
	private static void Click(ListUIItem item)
	{
		typeof(ListUIItem).GetMethod("OnClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(item, null);
	}

	private static string Text(string id)
	{
		return TextDatabase.GetLocalizedText(id);
	}

	private static Employee OnShift(Shifts shift, ResourceTypes type = ResourceTypes.Officer)
	{
		return State.Employees.Employees.First(e => e.Shift == shift && e.Type == type && !e.IsFired && !e.IsDead);
	}

	/// <summary>The day's shift start screen, where the day start leads; the player acts once its window is open.</summary>
	private static void ShiftStartScreen()
	{
		GameHost.Load("ShiftStart");
		Assert.True(GameHost.RunUntil(() => Object.FindObjectOfType<ShiftWindow>().CompletelyOpen, 2f));
		GameHost.Run(0.2f);
	}

	/// <summary>The employee's card in the shift start screen's grid on show.</summary>
	private static EmployeeCard ShiftCard(Employee employee)
	{
		return Object.FindObjectsOfType<EmployeeCard>().Single(c => c.Employee == employee);
	}

	/// <summary>The police station window opened (its building on the map does the same), on the tab of the given tab button.</summary>
	private static Transform StationTab(string tab)
	{
		var window = BaseWindowSingleton<PoliceStationWindow>.Instance;
		window.Open();
		Assert.True(GameHost.RunUntil(() => window.CompletelyOpen, 2f));
		Press(window.transform.Find("TabButtons"), tab);
		GameHost.Run(0.1f);
		return window.transform.Find("Tabs/" + tab);
	}

	/// <summary>The employee's card on the station's staff tab.</summary>
	private static EmployeeCard StaffCard(Employee employee)
	{
		return StationTab("Personnel").GetComponentsInChildren<EmployeeCard>().Single(c => c.Employee == employee);
	}

	/// <summary>A click on the named button inside the object.</summary>
	private static void Press(Component holder, string button)
	{
		holder.transform.Find(button).GetComponent<Button>().onClick.Invoke();
	}

	// Jobs

	[Fact]
	public void NewGameStaffsBothShiftsAndOffersCandidates()
	{
		NewGameOnDay(1);
		var staff = State.Employees;

		Assert.Equal(Shifts.A, State.Shift);
		Assert.True(staff.ShiftA.Count(e => e.Type == ResourceTypes.Officer) >= 2);
		Assert.True(staff.ShiftB.Count(e => e.Type == ResourceTypes.Officer) >= 2);
		Assert.All(staff.ShiftA, e => Assert.True(EmployeeDatabase.Instance[e.Id].IsPreset && EmployeeDatabase.Instance[e.Id].PresetShift == Shifts.A));
		Assert.Equal(staff.ShiftA.Select(e => e.Id).OrderBy(i => i), staff.CurrentShift.Select(e => e.Id).OrderBy(i => i));

		var candidates = staff.Candidates.Candidates;
		Assert.NotEmpty(candidates);
		Assert.DoesNotContain(candidates, c => staff.Contains(c.Id));
		Assert.True(staff.Candidates.NumCops <= Parameters.MaxCopCandidates && staff.Candidates.NumDetectives <= Parameters.MaxDetectiveCandidates);
		Assert.Equal(staff.Candidates.Contains("COP1025"), staff.Candidates.Contains("COP1053"));
		int hires = Mathf.Min(staff.CopSlots - staff.NumCops, staff.Candidates.NumCops) + Mathf.Min(staff.DetectivesSlots - staff.NumDetectives, staff.Candidates.NumDetectives);
		Assert.Equal(hires, staff.Candidates.NumPossibleHires);
	}

	[Fact]
	public void HiringFromTheLabourMarketPutsTheCandidateOnTheChosenShiftUntilTheSlotsAreFull()
	{
		StartDayOnTheMap(3);
		var staff = State.Employees;
		// Two free officer slots left.
		staff.CopSlots = staff.NumCops + 2;
		int hired = 0, employees = staff.Employees.Count;

		// The police station's building on the map opens its window; the tab's button shows the labour market.
		var building = ClickableBuildingSingleton<PoliceStationBuildingOnMap>.Instance;
		Assert.True(GameHost.RunUntil(() => building.Interactable, 5f));
		GameHost.PointerClick(building);
		var window = BaseWindowSingleton<PoliceStationWindow>.Instance;
		Assert.True(GameHost.RunUntil(() => window.CompletelyOpen, 2f));
		GameHost.Play("click TabButtons/LabourMarket");
		var tab = Object.FindObjectOfType<LabourMarketTab>();
		tab.OnHired += () => hired++;
		GameHost.Run(0.2f);
		// One live card per candidate (the template is none).
		var cards = Object.FindObjectsOfType<CandidateCard>().ToList();
		Assert.Equal(staff.Candidates.Count, cards.Count);
		var officers = cards.Where(c => c.Employee.Type == ResourceTypes.Officer).Select(c => c.Employee).ToList();
		Assert.All(cards, c => Assert.True(c.GetComponent<Button>().interactable));
		// The tab's button counts the possible hires.
		var notification = Object.FindObjectOfType<LabourMarketTabNotification>().GetComponentInChildren<TextMeshProUGUI>();
		Assert.Equal(staff.Candidates.NumPossibleHires.ToString(), notification.text);

		// A click on a card opens its shift menu, whose item hires.
		GameHost.Play("click " + officers[0].FullName, "wait 0.5", "click Hire for shift B", "wait 0.5");
		GameHost.Play("click " + officers[1].FullName, "wait 0.5", "click Hire for shift A", "wait 0.5");

		Assert.Equal(2, hired);
		Assert.True(staff.IsHired(officers[0]));
		Assert.Equal(Shifts.B, officers[0].Shift);
		Assert.Equal(Shifts.A, officers[1].Shift);
		Assert.Equal(State.Day, officers[0].HireDay);
		Assert.DoesNotContain(officers[0].Id, staff.Candidates);
		// The officer slots are full now: no officer card opens its menu, neither a third candidate's nor a hired one's;
		// detective cards still can.
		Assert.DoesNotContain("Hire for", GameHost.Play("click " + officers[2].FullName, "click " + officers[0].FullName, "wait 0.5", "show"));
		Assert.False(staff.IsHired(officers[2]));
		Assert.Equal(employees + 2, staff.Employees.Count);
		Assert.All(cards.Where(c => c.Employee.Type == ResourceTypes.Detective), c => Assert.True(c.GetComponent<Button>().interactable));
		Assert.Contains(tab.GetComponentsInChildren<TextMeshProUGUI>(), t => t.text == staff.NumCops + "/" + staff.CopSlots);
		GameHost.Run(0.1f);
		Assert.Equal(staff.Candidates.NumPossibleHires.ToString(), notification.text);

		// The new officer works from the next day of shift B on.
		GameManager.InitializeNewDay();
		Assert.Contains(officers[0].Id, staff.CurrentShift.Select(e => e.Id));
	}

	[Fact]
	public void FiringIllegallyCostsLoyaltyAndReportsToTheUnionWhileFiringLegallyDoesNot()
	{
		StartDayOnTheMap(5);
		var staff = State.Employees;
		var fireWindow = BaseWindowSingleton<EmployeeFireWindow>.Instance;
		// Old age is a reason to fire an officer legally.
		var first = staff.Employees.First(e => e.Shift == Shifts.B && e.Type == ResourceTypes.Officer && e.Age == AgeGroups.Old);

		// The fire button of the employee's card on the station's staff tab asks how to fire them.
		var firstCard = StaffCard(first);
		GameHost.PointerClick(firstCard.transform.Find("FireButton"));
		GameHost.Run(0.5f);
		Assert.True(fireWindow.IsOpen);
		GameHost.Play("click Fire legally", "wait 1");

		Assert.True(first.IsFired);
		Assert.False(firstCard.GetComponent<Button>().interactable);
		Assert.Equal(Parameters.InitialTL, staff.TeamLoyalty);
		Assert.False(State.LabourUnion.HadRecentIllegalActivity);

		// Without a reason only the illegal firing can be clicked.
		var second = OnShift(Shifts.B);
		var secondCard = StaffCard(second);
		GameHost.PointerClick(secondCard.transform.Find("FireButton"));
		GameHost.Play("wait 0.5", "click Fire legally", "wait 0.5");
		Assert.False(second.IsFired);
		GameHost.Play("click Fire illegally", "wait 1");

		Assert.True(second.IsFired);
		Assert.False(secondCard.GetComponent<Button>().interactable);
		GameHost.PointerClick(secondCard.transform.Find("FireButton"));
		GameHost.Run(0.5f);
		Assert.False(fireWindow.IsOpen);
		Assert.Equal(Parameters.InitialTL + Parameters.IllegalFireTLPenalty, staff.TeamLoyalty);
		Assert.True(State.LabourUnion.HadRecentIllegalActivity);
		Assert.Equal(2, staff.OfficersFired);
		// The statistics tab counts them.
		Assert.Equal("2", StationTab("Stats").Find("OfficersFired").GetComponent<TextMeshProUGUI>().text);

		// Closing without a choice fires no one.
		var third = OnShift(Shifts.A);
		var thirdCard = StaffCard(third);
		GameHost.PointerClick(thirdCard.transform.Find("FireButton"));
		GameHost.Play("wait 0.5", "click EmployeeFireWindow(Clone)/Close", "wait 1");
		Assert.False(fireWindow.IsOpen);
		Assert.False(third.IsFired);
		Assert.True(thirdCard.GetComponent<Button>().interactable);

		// On the map loaded back from the music room, the station's new card of a fired officer refuses Fire too.
		BaseWindowSingleton<PoliceStationWindow>.Instance.Close();
		GameHost.Play("wait 1", "click MusicRoomButton", "wait 2", "click MusicRoom/GoToMapButton", "wait 3");
		GameHost.PointerClick(StaffCard(second).transform.Find("FireButton"));
		GameHost.Run(0.5f);
		Assert.False(BaseWindowSingleton<EmployeeFireWindow>.Instance.IsOpen);

		// The fired are archived with the next day.
		GameManager.InitializeNewDay();
		Assert.Contains(first, staff.FiredEmployees);
		Assert.Contains(second, staff.FiredEmployees);
		Assert.DoesNotContain(second, staff.Employees);
	}

	[Fact]
	public void SlotPenaltyGivesUpAFreeSlotOrAnEmployeeTogetherWithTheirSlot()
	{
		StartDayOnTheMap(3);
		var staff = State.Employees;
		int copSlots = staff.CopSlots, closed = 0;
		var window = BaseWindowSingleton<EmployeeSlotPenaltyWindow>.Instance;

		window.Show(() => closed++);
		var slots = window.transform.Find("SlotsGrid");
		Assert.Equal(staff.CopSlots - staff.NumCops + staff.DetectivesSlots - staff.NumDetectives, slots.childCount);
		// The window says what it asks, and lists its slots and cards, not their templates.
		string shown = GameHost.Play("show EmployeeSlotPenaltyWindow");
		Assert.Contains("/Message: \"" + TextDatabase.GetLocalizedText("EmployeeSlotPenaltyMessage") + "\"", shown);
		Assert.DoesNotContain("Template", shown);
		GameHost.PointerClick(slots.GetChild(0));
		GameHost.Run(1f);

		Assert.Equal(1, closed);
		Assert.Equal(copSlots - 1, staff.CopSlots);

		// With every slot filled, an employee is given up with the slot.
		staff.CopSlots = staff.NumCops;
		staff.DetectivesSlots = staff.NumDetectives;
		window.Show(() => closed++);
		GameHost.Run(0.1f);
		Assert.True(window.transform.Find("NoEmptySlotsObject").gameObject.activeSelf);
		var card = window.transform.Find("ShiftBGrid").GetComponentsInChildren<EmployeeCard>().First(c => c.Employee.Type == ResourceTypes.Officer);
		var employee = card.Employee;
		int cops = staff.NumCops;
		GameHost.PointerClick(card);
		GameHost.Run(1f);

		Assert.Equal(2, closed);
		Assert.True(employee.IsFired);
		Assert.Equal(cops - 1, staff.NumCops);
		Assert.Equal(cops - 1, staff.CopSlots);
	}

	[Fact]
	public void MovingToTheOtherShiftAndWorkingExtraTakeEffectTheNextDay()
	{
		NewGameOnDay(3);
		var staff = State.Employees;
		var mover = OnShift(Shifts.A);
		var extra = staff.ShiftA.First(e => e.Type == ResourceTypes.Officer && e != mover);

		// At the shift start the card's button orders one to work tomorrow too; the screen's button starts the shift.
		ShiftStartScreen();
		var card = ShiftCard(extra);
		GameHost.PointerClick(card.transform.Find("ComeToWorkTomorrowButton"));
		Assert.False(card.GetComponent<Button>().interactable);
		GameHost.StartTheShift();

		// The card's change-shift button on the station's staff tab; a second press takes the move back.
		var stationCard = StaffCard(mover);
		Press(stationCard, "ChangeShiftButton");
		Assert.True(mover.IsMovingToOtherShift);
		Press(stationCard, "ChangeShiftButton");
		Assert.False(mover.IsMovingToOtherShift);
		Press(stationCard, "ChangeShiftButton");

		// Day 4 is shift B's: the mover works it from now on, the other works it once.
		GameManager.InitializeNewDay();
		Assert.Equal(Shifts.B, mover.Shift);
		Assert.Contains(mover, staff.ShiftB);
		Assert.Equal(Shifts.A, extra.Shift);
		Assert.Contains(extra, staff.CurrentShift);
		Assert.False(extra.WorksExtra);

		GameManager.InitializeNewDay();
		Assert.DoesNotContain(mover, staff.CurrentShift);
	}

	[Fact]
	public void DayOffRequestsAtTheShiftStartSendHomeOrKeepAtWork()
	{
		NewGameOnDay(5);
		var staff = State.Employees;
		var tired = staff.CurrentShiftCops[0];
		var drunk = staff.CurrentShiftCops[1];
		var home = staff.CurrentShiftCops[2];
		tired.Energy = Parameters.EmployeeTiredExcuseEnergyLevel;
		drunk.GetDrunkOnSideQuest();
		home.Energy = Parameters.EmployeeTiredExcuseEnergyLevel;
		StartTheShift();

		// Each request answered by the window's own buttons: the tired officer comes in tomorrow, the drunk one stays, the third goes home.
		var window = BaseWindowSingleton<ComplaintWindow>.Instance;
		for (int i = 0; i < 3; i++)
		{
			Assert.True(GameHost.RunUntil(() => window.CompletelyOpen && window.GetComponentsInChildren<TextMeshProUGUI>().Any(t => t.text == Text("EmployeeTiredMessage") || t.text == Text("EmployeeDrunkMessage")), 5f));
			var asking = window.GetComponentInChildren<EmployeeCard>().Employee;
			GameHost.Play("click " + (asking == tired ? Text("DayOffComeTomorrow") : asking == drunk ? "No" : "Yes"));
			GameHost.Run(1f);
		}

		Assert.DoesNotContain(tired, staff.CurrentShift);
		Assert.True(tired.SentHome);
		Assert.True(tired.WorksExtra);
		Assert.Contains(drunk, staff.CurrentShift);
		Assert.False(drunk.SentHome);
		Assert.DoesNotContain(home, staff.CurrentShift);
		Assert.True(home.SentHome);
		Assert.False(home.WorksExtra);
		Assert.Equal(Parameters.InitialTL + Parameters.NoDayOffTLPenalty, staff.TeamLoyalty);

		// The map's cards, the officers a call can be sent, are those kept at work.
		GameHost.Run(3f);
		var carded = MapCardList.Instance.GetComponentsInChildren<EmployeeCard>().Select(c => c.Employee).ToList();
		Assert.Contains(drunk, carded);
		Assert.DoesNotContain(tired, carded);
		Assert.DoesNotContain(home, carded);
	}

	[Fact]
	public void AWorkedShiftCostsEnergyThatADayOffGivesBack()
	{
		StartDayOnTheMap(3);
		var staff = State.Employees;
		var worker = staff.CurrentShiftCops[0];
		var resting = staff.ShiftB[0];

		GameManager.EndTheDay();
		Assert.Equal(4, worker.Energy);
		Assert.Equal(5, resting.Energy);

		GameManager.InitializeNewDay();
		Assert.DoesNotContain(worker, staff.CurrentShift);
		Assert.Equal(5, worker.Energy);
	}

	[Fact]
	public void BlamingTheChurchMakesFourOfficersQuitTheNextDayWithAMessage()
	{
		NewGameOnDay(5);
		var staff = State.Employees;
		staff.OnBoughtTotemAgainstChurch();
		GameManager.InitializeNewDay();

		var quit = staff.Employees.Where(e => e.IsFired).ToList();
		Assert.Equal(4, quit.Count);
		Assert.All(quit, e => Assert.DoesNotContain(e, staff.CurrentShift));
		Assert.All(quit, e => Assert.DoesNotContain(e, staff.ShiftA.Concat(staff.ShiftB)));

		StartTheShift();
		var window = BaseWindowSingleton<GenericMessageWindow>.Instance;
		Assert.True(GameHost.RunUntil(() => window.IsOpen && window.GetComponentsInChildren<TextMeshProUGUI>().Any(t => t.text == Text("BlameChurchQuitTitle")), 5f));
		Assert.False(staff.BoughtTotemAgainstChurch);
	}

	[Fact]
	public void FamilyProblemExcusesComeFromTheDayOffReasonsOfTheirSeverity()
	{
		StartDayOnTheMap(3);
		var employee = OnShift(State.Shift);
		typeof(Employee).GetProperty("FamilyProblemSeverity").SetValue(employee, 2);

		BaseWindowSingleton<ComplaintWindow>.Instance.Show(employee, r => { });

		var reasons = DayOffReasonDatabase.Instance.Items.Where(r => r.Severity == 2).Select(r => Text(r.Id + "_TEXT")).ToList();
		Assert.NotEmpty(reasons);
		Assert.Contains(BaseWindowSingleton<ComplaintWindow>.Instance.GetComponentsInChildren<TextMeshProUGUI>(), t => reasons.Contains(t.text));
		foreach (int severity in new[] { 1, 2, 3 })
		{
			Assert.Contains(DayOffReasonDatabase.Instance.Items, r => r.Severity == severity);
		}
	}

	[Fact]
	public void ABadgeDraggedOntoACardPromotesTheOfficerWhileOneThatMayNotBePromotedOnlyShakes()
	{
		NewGameOnDay(3);
		ShiftStartScreen();
		var officer = State.Employees.CurrentShiftCops.First(e => e.Badges == 0);
		int badges = State.Badges, professionalism = officer.Professionalism;
		var card = ShiftCard(officer);

		GameHost.Play("drag Badge " + officer.Surname);
		Assert.Equal(badges - 1, State.Badges);
		Assert.Equal(1, officer.Badges);
		Assert.Equal(professionalism + Parameters.PromotionProfessionalismBonus, officer.Professionalism);
		Assert.Same(card.gameObject, InputManager.ExclusiveFocusHolder);
		// The badge animation's event redraws the card and gives the focus back; the badge shows the count left.
		card.GetComponentInChildren<BadgeAnimation>().OnUpdateBadges();
		Assert.NotSame(card.gameObject, InputManager.ExclusiveFocusHolder);
		Assert.Contains("Badge/Count: \"" + (badges - 1) + "\"", GameHost.Play("wait 0.1", "show Badge/Count"));

		// An officer with three badges, or one of the next shift (not at work today), only shakes: the focus is held
		// while the card shakes, and no badge is spent.
		officer.Badges = 3;
		GameHost.Play("drag Badge " + officer.Surname);
		Assert.Same(card.gameObject, InputManager.ExclusiveFocusHolder);
		GameHost.Run(1f);
		Assert.False(card.transform.Find("Animator").GetComponent<Animator>().enabled);
		var resting = State.Employees.Employees.First(e => !e.IsWorkingToday);
		int restingBadges = resting.Badges;
		GameHost.Play("click NextShiftTitle", "wait 0.1", "drag Badge " + resting.Surname);
		Assert.Same(ShiftCard(resting).gameObject, InputManager.ExclusiveFocusHolder);
		GameHost.Run(1f);
		Assert.NotSame(ShiftCard(resting).gameObject, InputManager.ExclusiveFocusHolder);
		Assert.Equal(badges - 1, State.Badges);
		Assert.Equal(3, officer.Badges);
		Assert.Equal(restingBadges, resting.Badges);

		// No badges left: nothing happens.
		officer.Badges = 1;
		State.Badges = 0;
		GameHost.Play("click CurrentShiftTitle", "drag Badge " + officer.Surname);
		Assert.Equal(1, officer.Badges);
		Assert.NotSame(card.gameObject, InputManager.ExclusiveFocusHolder);
	}

	[Fact]
	public void NoPromotionOnTheFirstTwoDays()
	{
		NewGameOnDay(2);
		ShiftStartScreen();
		var officer = State.Employees.CurrentShiftCops.First(e => e.Badges == 0);
		int badges = State.Badges;

		GameHost.Play("drag Badge " + officer.Surname);

		Assert.Equal(badges, State.Badges);
		Assert.Equal(0, officer.Badges);
	}

	[Fact]
	public void AnUndeclaredDeadOfficerDrawsGrowingPayThatTheChiefCanPocket()
	{
		// Payday is day 5 of each week; the officer dies on day 12 after dead souls are introduced.
		NewGameOnDay(12);
		var staff = State.Employees;
		var dead = staff.CurrentShiftCops.First(e => e.Badges == 0);
		dead.Kill();
		Assert.True(dead.IsDead);
		Assert.False(dead.IsDeclaredDead);
		Assert.Equal(1, staff.OfficersDied);

		State.Day = 18;
		GameManager.InitializeNewDay();
		Assert.True(State.IsPayday);
		Assert.Equal(Parameters.CopSalary0Badges * (1 << ((19 - 12) / 7)), dead.OutstandingSalary);

		StartTheShift();
		Assert.True(GameHost.RunUntil(() => Object.FindObjectsOfType<MessageListItem>().Any(m => m.Title == Text("DeadSoulSalaryMessageTitle")), 5f));
		int money = State.Jack.Money;
		Click(Object.FindObjectsOfType<MessageListItem>().First(m => m.Title == Text("DeadSoulSalaryMessageTitle")));
		GameHost.Run(0.5f);
		GameHost.Play("click Take everything");
		GameHost.Run(1f);
		Assert.Equal(money + Parameters.CopSalary0Badges * 2, State.Jack.Money);
		Assert.Equal(0, dead.OutstandingSalary);
		Assert.True(State.LabourUnion.HadRecentIllegalActivity);

	}

	[Fact]
	public void TheDeclaredDeadAreArchivedAndMournedAtTheirFuneral()
	{
		NewGameOnDay(12);
		var staff = State.Employees;
		var dead = staff.CurrentShiftCops[0];
		dead.Kill();
		StartTheShift();
		// The dead officer's card on the station's staff tab offers to declare them dead.
		var card = StaffCard(dead);
		Assert.True(card.transform.Find("DeclareDeadButton").gameObject.activeSelf);
		Press(card, "DeclareDeadButton");
		Assert.True(dead.IsDeclaredDead);
		Assert.False(card.GetComponent<Button>().interactable);

		GameManager.InitializeNewDay();
		Assert.Contains(dead, staff.DeadEmployees);
		Assert.DoesNotContain(dead, staff.Employees);
		Assert.False(dead.HadFuneral);

		State.Day = dead.DayDeclaredDead + Parameters.FuneralDay - 1;
		GameManager.InitializeNewDay();
		StartTheShift();
		Assert.True(GameHost.RunUntil(() => Object.FindObjectsOfType<MessageListItem>().Any(m => m.Title == Text("FuneralMessageTitle") && m.Message == dead.FullName), 5f));
		Assert.True(dead.HadFuneral);

		// The message opens the funeral's window with the officer's card; its Close button closes it.
		GameHost.Play("click " + dead.FullName, "wait 0.5");
		var window = BaseWindowSingleton<EmployeeDiedWindow>.Instance;
		Assert.True(window.CompletelyOpen);
		Assert.Same(dead, window.GetComponentInChildren<EmployeeCard>().Employee);
		Assert.Contains(window.GetComponentsInChildren<TextMeshProUGUI>(), t => t.text == Text(dead.Gender == GenderTypes.Male ? "FuneralMessageMan" : "FuneralMessageWoman"));
		// The card names the officer: the message has no name to fill in.
		Assert.DoesNotContain(window.GetComponentsInChildren<TextMeshProUGUI>(), t => t.text.Contains("{0}"));
		GameHost.Play("click " + Text("Close"), "wait 0.5");
		Assert.False(window.IsOpen);
	}

	[Fact]
	public void AClickOnAnOfficersCardOnTheMapShowsTheirDetailsUntilClosed()
	{
		StartDayOnTheMap(3);
		var officer = State.Employees.CurrentShiftCops[0];
		GameHost.Run(2f);

		GameHost.Play("click " + officer.Surname, "wait 0.5");
		var window = BaseWindowSingleton<EmployeeInfoWindow>.Instance;
		Assert.True(window.CompletelyOpen);
		// Hired on the first day, July 1st: the third day is their third.
		Assert.Contains("EmployeeInfoWindow(Clone)/WorksSince: \"Works since Jul 1 (3 day(s))\"", GameHost.Play("show WorksSince"));
		GameHost.Play("click " + Text("Close"), "wait 0.5");
		Assert.False(window.IsOpen);
	}

	[Fact]
	public void SalaryArrivesOnPaydayAsAMessageAndIsPaidOnce()
	{
		var state = StartDayOnTheMap(5);
		Assert.True(state.IsPayday);
		int money = state.Jack.Money;

		Assert.True(GameHost.RunUntil(() => Object.FindObjectsOfType<MessageListItem>().Any(m => m.Title == Text("SalaryTitle")), 5f));
		GameHost.Play("click " + Text("SalaryTitle"), "wait 0.5");

		var window = BaseWindowSingleton<MoneyRecievedWindow>.Instance;
		Assert.True(window.CompletelyOpen);
		Assert.Equal(money + Parameters.InitialSalary, state.Jack.Money);
		Assert.Equal(Parameters.InitialSalary, state.Jack.MoneyEarned);
		Assert.Equal(0, state.Jack.OutstandingSalray);
		GameHost.Play("click " + Text("Close"), "wait 0.5");
		Assert.False(window.IsOpen);
	}

	[Fact]
	public void TheChiefIsArrestedWhenFewerThanTwoOfficersOfTheShiftLive()
	{
		NewGameOnDay(3);
		foreach (var officer in State.Employees.CurrentShiftCops.Skip(1))
		{
			officer.Kill();
		}
		StartTheShift();

		Assert.True(GameHost.RunUntil(() => State.Jack.ShouldBeArrested, 5f));
		var window = BaseWindowSingleton<GenericMessageWindow>.Instance;
		Assert.True(GameHost.RunUntil(() => window.IsOpen && window.GetComponentsInChildren<TextMeshProUGUI>().Any(t => t.text == Text("ArrestMessageTitle")), 5f));

		// The message closed, the story of the arrest skipped: the game is over, and its button leads to the main menu with nothing thrown on the way.
		GameHost.Play("wait 0.5", "click GenericMessageWindow(Clone)/CloseButton", "wait 1", "click Skip", "wait 1");
		Assert.True(GameHost.RunUntil(() => BaseWindowSingleton<GameOverWindow>.Instance.CompletelyOpen, 5f));
		var errors = new System.Collections.Generic.List<string>();
		Application.LogCallback log = (text, stack, type) => { if (type == LogType.Exception) errors.Add(text); };
		Application.logMessageReceived += log;
		try
		{
			GameHost.Play("click GameOverWindow(Clone)/MainMenu");
			Assert.True(GameHost.RunUntil(() => SceneManager.GetActiveScene().name == "MainMenu", 5f));
		}
		finally
		{
			Application.logMessageReceived -= log;
		}
		Assert.Empty(errors);
	}

	// Rules

	[Fact]
	public void TheNextShiftPreviewListsOnlyThoseWhoWorkTomorrow()
	{
		NewGameOnDay(3);
		var staff = State.Employees;
		var leaving = staff.ShiftA[0];
		var extra = staff.ShiftA[1];
		var joiningToday = staff.ShiftB[0];
		leaving.IsMovingToOtherShift = true;
		joiningToday.IsMovingToOtherShift = true;
		ShiftStartScreen();

		// One of today's shift ordered to work tomorrow too, with the card's button; then the next shift's title.
		GameHost.PointerClick(ShiftCard(extra).transform.Find("ComeToWorkTomorrowButton"));
		GameHost.Play("click NextShiftTitle");

		var listed = Object.FindObjectsOfType<EmployeeCard>().Select(c => c.Employee).ToList();
		Assert.Contains(leaving, listed);
		Assert.Contains(extra, listed);
		Assert.DoesNotContain(joiningToday, listed);
		Assert.Equal(staff.ShiftB.Count - 1 + 2, listed.Count);
	}


	[Fact]
	public void TeamLoyaltyStaysWithinItsBoundsAndIsLockedUntilLoyaltyChangesStart()
	{
		var staff = NewGameOnDay(Parameters.LoyaltyChangeStartingDay - 1).Employees;
		staff.TeamLoyalty -= 30;
		Assert.Equal(Parameters.InitialTL, staff.TeamLoyalty);

		State.Day = Parameters.LoyaltyChangeStartingDay;
		staff.TeamLoyalty += 1000;
		Assert.Equal(Parameters.MaxTL, staff.TeamLoyalty);
		staff.TeamLoyalty -= 1000;
		Assert.Equal(0, staff.TeamLoyalty);

		// At the complaint threshold loyalty is low: job points suffer.
		staff.TeamLoyalty = Parameters.TLThresholdForComplaint1;
		Assert.True(staff.IsTeamLoyaltyLow);
		staff.TeamLoyalty = Parameters.TLThresholdForComplaint1 + 1;
		Assert.False(staff.IsTeamLoyaltyLow);
	}

	[Fact]
	public void LegalGroundsForFiringFollowTheEmployee()
	{
		var staff = NewGameOnDay(3).Employees;
		var old = staff.Employees.First(e => e.Age == AgeGroups.Old);
		var young = staff.Employees.First(e => e.Age != AgeGroups.Old);

		Assert.True(ReasonsToFire.TooOld.IsTrueFor(old));
		Assert.False(ReasonsToFire.TooOld.IsTrueFor(young));
		young.FailedAssignmentsInARow = 3;
		Assert.True(ReasonsToFire.Failed3Assignments.IsTrueFor(young));
		young.GetDrunkOnSideQuest();
		Assert.False(ReasonsToFire.CameToWorkDrunk.IsTrueFor(young));
		Assert.False(ReasonsToFire.DidntComeToWork.IsTrueFor(young));
	}

	[Fact]
	public void WarningsCutTheSalaryThenTheStaffThenArrestTheChiefAndStayInTheBacklog()
	{
		StartDayOnTheMap(10);
		var jack = State.Jack;
		int salary = jack.Salary;

		jack.GiveWarning();
		GameHost.Run(0.5f);
		BaseWindowSingleton<GenericMessageWindow>.Instance.Close();
		GameHost.Run(1f);
		Assert.Equal(salary + Mathf.RoundToInt(salary * Parameters.SalaryPenaltyPercent1 / 100f), jack.Salary);
		// The warning stays in the station's backlog under its day, where a click shows it again.
		var day = StationTab("Backlog").GetComponentInChildren<BacklogDayItem>();
		Assert.Equal(State.Day, day.Day);
		var item = day.GetComponentsInChildren<BacklogMessageItem>().Single(m => m.transform.Find("Title").GetComponent<TextMeshProUGUI>().text == Text("UnionComplaintTitle"));
		item.GetComponent<Button>().onClick.Invoke();
		GameHost.Run(0.5f);
		Assert.Contains(BaseWindowSingleton<GenericMessageWindow>.Instance.GetComponentsInChildren<TextMeshProUGUI>(), t => t.text == Text("UnionComplaintTitle"));
		BaseWindowSingleton<GenericMessageWindow>.Instance.Close();
		GameHost.Run(1f);

		// Staff is cut to half the slots; with every slot filled that is half the staff.
		var staff = State.Employees;
		staff.CopSlots = staff.NumCops;
		staff.DetectivesSlots = staff.NumDetectives;
		int staffCount = staff.NumCops + staff.NumDetectives;
		jack.GiveWarning();
		GameHost.Run(0.5f);
		Assert.Equal(staffCount - staffCount / 2, staff.NumCops + staff.NumDetectives);
		Assert.Equal(staff.NumCops, staff.CopSlots);
		Assert.Equal(staff.NumDetectives, staff.DetectivesSlots);

		jack.GiveWarning();
		Assert.True(jack.ShouldBeArrested);
	}

	[Fact]
	public void PsychoTestAnswersSetTheScoreAndTheShiftFollows()
	{
		NewGameOnDay(Parameters.PsychoTestDay);
		GameHost.Load("PsychoTest");
		int items = PsychoTestDatabase.Instance.Items.Length;

		for (int i = 0; i < items; i++)
		{
			Assert.True(GameHost.RunUntil(() => Object.FindObjectsOfType<PsychoTestButton>().Count(b => b.transform.parent.name == "Answers") >= 3, 3f));
			// The sound first answer for the first half, a disturbing one after that.
			GameHost.Play("click " + Text(PsychoTestDatabase.Instance.Items[i].Id + (i < items / 2 ? "_ANSWER1" : "_ANSWER3")), "wait 1.2");
		}

		Assert.Equal(10 - (items - items / 2), State.Jack.PsychoTestScore);
		Assert.Equal(State.Jack.PsychoTestScore >= Parameters.PsychoTestMinScore, State.Jack.PsychoTestPassed);
		Assert.True(GameHost.RunUntil(() => SceneManager.GetActiveScene().name == "ShiftStart", 5f));
	}
}
