using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

public class FactionsTests
{
	private const BindingFlags Private = BindingFlags.Instance | BindingFlags.NonPublic;

	/// <summary>A new game's shift of the given day on the map, fast-forwarded past its start.</summary>
	private static GameState StartShift(int day)
	{
		GameHost.Reset();
		typeof(GameManager).GetProperty("State").SetMethod.Invoke(null, new object[] { new GameState() });
		GameManager.InitializeNewDay();
		while (GameManager.State.Day < day)
		{
			GameManager.InitializeNewDay();
		}
		StartLoadedShift();
		return GameManager.State;
	}

	/// <summary>Ends the shift and starts the next day's on the map.</summary>
	private static void NextShift()
	{
		GameManager.EndTheDay();
		GameManager.InitializeNewDay();
		StartLoadedShift();
	}

	/// <summary>The windows the start of the last shift showed and the player closed.</summary>
	private static readonly List<Type> ClosedAtStart = new List<Type>();

	private static void StartLoadedShift()
	{
		ClosedAtStart.Clear();
		GameHost.Load("Map");
		if (EventSystem.current == null)
		{
			new GameObject("EventSystem", typeof(EventSystem));
		}
		GameManager.TimeScale = 10f;
		// Start-of-day messages are read and closed, and staff asking for the day off kept on duty.
		Assert.True(GameHost.RunUntil(() =>
		{
			var complaint = BaseWindowSingleton<ComplaintWindow>.Instance;
			if (complaint.IsOpen && complaint.CompletelyOpen)
			{
				GameHost.Play("click ComplaintWindow(Clone)/No");
			}
			foreach (BaseWindow window in new BaseWindow[] { BaseWindowSingleton<GenericMessageWindow>.Instance, BaseWindowSingleton<EmployeeSlotPenaltyWindow>.Instance })
			{
				if (window.IsOpen && window.CompletelyOpen)
				{
					ClosedAtStart.Add(window.GetType());
					window.Close();
				}
			}
			return GameManager.State.HoursPassed > 0;
		}, 10f), "The shift did not start; open: " + string.Join(", ", UnityEngine.Object.FindObjectsOfType<BaseWindow>().Where(w => w.IsOpen).Select(w => w.GetType().Name)));
	}

	/// <summary>Opens the messages of that title: what a click on each runs.</summary>
	private static void OpenMessage(string titleKey)
	{
		Assert.True(GameHost.RunUntil(() => HasMessage(titleKey), 2f), "No message: " + titleKey);
		var field = typeof(MessageListItem).GetField("clickCallback", Private);
		foreach (var item in UnityEngine.Object.FindObjectsOfType<MessageListItem>().Where(m => m.Title == TextDatabase.GetLocalizedText(titleKey) && field.GetValue(m) != null))
		{
			var open = (Action)field.GetValue(item);
			field.SetValue(item, null);
			open();
		}
	}

	private static bool HasMessage(string titleKey)
	{
		return UnityEngine.Object.FindObjectsOfType<MessageListItem>().Any(m => m.Title == TextDatabase.GetLocalizedText(titleKey));
	}

	/// <summary>Clicks the map's button of that kind, as the player does (a disabled button does nothing).</summary>
	private static void ClickMapButton<T>() where T : NoFocusButton
	{
		GameHost.PointerClick(UnityEngine.Object.FindObjectOfType<T>());
	}

	/// <summary>The call of that kind on the map's call list (the item the player clicks).</summary>
	private static T Call<T>() where T : Assignment
	{
		var field = typeof(CallListItem).GetField("call", Private);
		return UnityEngine.Object.FindObjectsOfType<CallListItem>().Select(i => field.GetValue(i)).OfType<T>().FirstOrDefault();
	}

	private static List<Employee> FreeOfficers(GameState state)
	{
		return state.Employees.CurrentShift.Where(e => e.Type == ResourceTypes.Officer && !e.IsDead && !e.IsFired).ToList();
	}

	/// <summary>Clicks the call's card and the cards of as many free officers as it asks, then its window's Send.</summary>
	private static void SendThroughItsWindow(GameState state, string callTitle, int numCops)
	{
		var lines = new List<string> { "click " + callTitle, "wait 2" };
		lines.AddRange(FreeOfficers(state).Take(numCops).SelectMany(cop => new[] { "click " + cop.Surname, "wait 0.2" }));
		lines.Add("click SendButton");
		GameHost.Play(lines.ToArray());
	}

	/// <summary>A faction's answer to its trigger mission: its Proceed closes it, and the pay's window comes.</summary>
	private static void ReadTheMissionsResult()
	{
		var result = BaseWindowSingleton<GenericMessageWithPortraitWindow>.Instance;
		Assert.True(GameHost.RunUntil(() => result.CompletelyOpen, 2f));
		GameHost.Play("click Proceed", "wait 1");
		Assert.False(result.IsOpen);
		Assert.True(BaseWindowSingleton<MoneyRecievedWindow>.Instance.IsOpen);
	}

	// Mafia

	[Fact]
	public void MafiaTrapBoughtOnItsCardComesOnTheNextShift()
	{
		var state = StartShift(8);
		state.Jack.Money = 5000;

		GameHost.Play("wait 1", "click Mafia", "click CrimeTrap", "click Yes");

		Assert.Equal(5000 - GameParametersDatabase.Instance.MafiaCrimeTrapPrice, state.Jack.Money);
		var bought = Assert.Single(state.Mafia.BoughtServices);
		Assert.Equal(9, bought.Day);
		// The trap's hour lies within the shift.
		Assert.InRange(bought.Time, GameParametersDatabase.Instance.ShortDayStartHour, GameParametersDatabase.Instance.ShortDayStartHour + GameParametersDatabase.Instance.ShortDayLengthInHours - 1);

		NextShift();
		Assert.Empty(state.Mafia.BoughtServices);
		Assert.True(GameHost.RunUntil(() => Call<CrimeTrap>() != null, 30f));

		// It comes in as a crime, and the officer sent through its window never comes back.
		var trap = Call<CrimeTrap>();
		Assert.Contains(trap.Title, new[] { 1, 2, 3 }.Select(i => TextDatabase.GetLocalizedText("MafiaCrimeTrapTitle" + i)).Where(t => t.Length > 0));
		Assert.NotEmpty(trap.Description);
		GameManager.TimeScale = 1f;
		GameHost.PointerClick(UnityEngine.Object.FindObjectsOfType<CallListItem>().Single(i => typeof(CallListItem).GetField("call", Private).GetValue(i) == trap));
		Assert.True(GameHost.RunUntil(() => CrimeTrapDispatchWindow.Instance.CompletelyOpen, 2f));
		var officer = UnityEngine.Object.FindObjectsOfType<ResourceCard>().First(c => c.Resource is Employee e && e.Type == ResourceTypes.Officer && c.IsInteractable);
		GameHost.PointerClick(officer);
		GameHost.Play("wait 0.1", "click SendButton");
		Assert.True(trap.OfficersSent);
		Assert.True(GameHost.RunUntil(() => ((Employee)officer.Resource).IsDead, 30f));
	}

	[Fact]
	public void MafiaServiceNeedsTheMoneyAndIsBoughtOncePerDay()
	{
		var state = StartShift(8);
		int price = GameParametersDatabase.Instance.MafiaInvestigationTrapPrice;
		state.Jack.Money = price - 1;
		// Short of the money, the card is off and a click on it asks nothing.
		var shown = GameHost.Play("wait 1", "click Mafia", "click InvestigationTrap", "show InvestigationTrap");
		Assert.Contains("InvestigationTrap (off)", shown);
		Assert.DoesNotContain("/Yes", shown);
		// Its close button closes it, and reopened with the money the card is on.
		GameHost.Play("click MafiaServicesWindow(Clone)/CloseButton", "wait 1");
		Assert.False(MafiaServicesWindow.Instance.IsOpen);

		state.Jack.Money = 5000;
		GameHost.Play("click Mafia", "click InvestigationTrap", "click Yes", "click OK");
		Assert.Equal(5000 - price, state.Jack.Money);
		// Bought for the day: the card is off again and no panel is left to buy it through.
		shown = GameHost.Play("click InvestigationTrap", "show InvestigationTrap");
		Assert.Contains("InvestigationTrap (off)", shown);
		Assert.DoesNotContain("/Yes", shown);
		Assert.DoesNotContain("/OK", shown);
		Assert.Equal(5000 - price, state.Jack.Money);
		// Threatening needs a prosecutor to threaten: a scheduled hearing of the union's complaint.
		Assert.Contains("Threaten (off)", GameHost.Play("show Threaten"));

		// The trap comes in on the next shift under one of its titles, with its description.
		NextShift();
		Assert.True(GameHost.RunUntil(() => Call<InvestigationTrap>() != null, 30f));
		var trap = Call<InvestigationTrap>();
		Assert.Contains(trap.Title, new[] { 1, 2, 3 }.Select(i => TextDatabase.GetLocalizedText("MafiaInvestigationTrapTitle" + i)).Where(t => t.Length > 0));
		Assert.NotEmpty(trap.Description);
	}

	[Fact]
	public void MissedInvestigationDeadlineCostsLoyaltyEvenBehindACrimeAssignment()
	{
		var state = StartShift(8);
		GameManager.TimeScale = 60f;
		// The day's crime assignment is accepted when its message comes.
		Assert.True(GameHost.RunUntil(() => state.Mafia.Assignments.Count == 1, 30f));
		var crime = state.Mafia.Assignments[0];
		Assert.True(crime.IsCrimeAssignment);
		var data = MafiaAssignmentDatabase.Instance.Items.First(a => !string.IsNullOrEmpty(a.InvestigationId));
		var investigation = new Investigation();
		investigation.Initialize(InvestigationDatabase.Instance[data.InvestigationId]);
		state.Mafia.OnInvestigationStarted(investigation);
		OpenMessage("MafiaAssignmentMessageTitle");
		Assert.Equal(2, state.Mafia.Assignments.Count);
		int loyalty = state.Mafia.Loyalty;

		// The case is not dropped by its time the next day.
		NextShift();
		Assert.Equal(2, state.Mafia.Assignments.Count);
		GameManager.TimeScale = 60f;
		Assert.True(GameHost.RunUntil(() => state.Mafia.Assignments.Count == 1, 30f));

		Assert.Equal(new[] { crime }, state.Mafia.Assignments);
		Assert.Equal(loyalty + GameParametersDatabase.Instance.MafiaInvestigationAssignmentLoyaltyPenalty, state.Mafia.Loyalty);
		Assert.True(HasMessage("MafiaAssignmentFailedMessageTitle"));
	}

	[Fact]
	public void LootGivenToTheFamilyIsSoldAfterTheDelay()
	{
		var state = StartShift(8);
		int loyalty = state.Mafia.Loyalty;
		var loot = new Loot("LOOT_CASH");
		state.Mafia.GiveLootToSell(loot);
		Assert.Equal(loyalty + GameParametersDatabase.Instance.MafiaLootSaleLoyaltyBonus, state.Mafia.Loyalty);

		NextShift();
		Assert.False(HasMessage("LootSoldMessageTitle"));
		NextShift();
		OpenMessage("LootSoldMessageTitle");
		var window = BaseWindowSingleton<LootSoldWindow>.Instance;
		Assert.True(GameHost.RunUntil(() => window.CompletelyOpen, 2f));
		Assert.Empty(state.Mafia.Loots);

		// Sharing with the staff earns only the chief's share.
		int money = state.Jack.Money;
		GameHost.Play(string.Format("click " + TextDatabase.GetLocalizedText("LootShareButton"), GameParametersDatabase.Instance.LootSharePercentage), "wait 1");
		Assert.False(window.IsOpen);
		Assert.Equal(money + loot.SellPrice * GameParametersDatabase.Instance.LootSharePercentage / 100, state.Jack.Money);
	}

	[Fact]
	public void ZeroLoyaltyWarnsOnceThenTheFamilyWantsTheChiefDead()
	{
		var state = StartShift(8);
		state.Mafia.Loyalty = 0;

		NextShift();
		Assert.False(state.Mafia.MafiaWantsToKillJack);
		Assert.True(state.Mafia.GaveLastWarning);
		Assert.Equal(GameParametersDatabase.Instance.MafiaDissatisfactionThreshold - 1, state.Mafia.Loyalty);
		Assert.True(HasMessage("MafiaDissatisfiedTitle"));

		state.Mafia.Loyalty = 0;
		NextShift();
		Assert.True(state.Mafia.MafiaWantsToKillJack);
	}

	// Mafia wars

	[Fact]
	public void MafiaWarsJobsComeOnTheirDayAndPointTheSideTheyHelp()
	{
		var state = StartShift(GameParametersDatabase.Instance.MafiaWarsStartDay);
		Assert.True(GameHost.RunUntil(() => Call<MafiaWarsAssignment>() != null, 60f));
		var job = Call<MafiaWarsAssignment>();
		// Its call opens its window, with a slot for each officer it needs; two officers' cards are clicked into them and sent.
		Assert.Equal(2, job.NumNeededCops);
		GameManager.TimeScale = 1f;
		SendThroughItsWindow(state, job.Title, job.NumNeededCops);
		Assert.Equal(FreeOfficers(state).Take(2), job.AllocatedResources);
		GameManager.TimeScale = 10f;
		Assert.True(GameHost.RunUntil(() => state.Mafia.Wars.OldMafiaPoints + state.Mafia.Wars.NewMafiaPoints == 1, 30f));
	}

	[Fact]
	public void SideChosenTheDayBeforeTheWarIsTheOneItsScreenTells()
	{
		GameHost.Reset();
		typeof(GameManager).GetProperty("State").SetMethod.Invoke(null, new object[] { new GameState() });
		var state = GameManager.State;
		while (state.Day < GameParametersDatabase.Instance.MafiaWarsStartDay - 2)
		{
			GameManager.InitializeNewDay();
		}
		// The day before the war (the day start begins it), going to work plays the story scene whose choice picks the side.
		GameHost.Load("DayStart");
		NewspaperScreen newspaper = null;
		Assert.True(GameHost.RunUntil(() => (newspaper = UnityEngine.Object.FindObjectOfType<NewspaperScreen>()) != null, 10f));
		newspaper.GoToWork();
		StoryFrame choice = null;
		Assert.True(GameHost.RunUntil(() => (choice = UnityEngine.Object.FindObjectsOfType<StoryFrame>().FirstOrDefault(f => f.HasChoice && f.gameObject.activeInHierarchy)) != null, 30f));
		choice.OnChoice(1);
		GameHost.StartTheShift();
		Assert.True(state.Mafia.Wars.SupportingNewMafia);

		NextShift();
		state.Mafia.Wars.OnAssignmentDone(false);
		GameManager.TimeScale = 60f;
		Assert.True(GameHost.RunUntil(() => state.ShiftFinished, 10f));
		// While the war goes on, the end of the day leads to the war screen, as the map's end-day button does.
		Assert.True(state.Mafia.Wars.WarsOngoing);
		GameLevelManager.LoadLevel("MafiaWars", false, GameManager.EndTheDay);

		// The war screen tells the side chosen, then shows the points.
		MafiaWarsScreen screen = null;
		Assert.True(GameHost.RunUntil(() => (screen = UnityEngine.Object.FindObjectOfType<MafiaWarsScreen>()) != null, 10f));
		var tutorial = (DeputyGenericTutorialWindow)typeof(MafiaWarsScreen).GetField("TutorialWindow", Private).GetValue(screen);
		Assert.True(GameHost.RunUntil(() => tutorial.IsOpen, 5f));
		Assert.Equal(TextDatabase.GetLocalizedText("MafiaWarsVargasTutorial"), ((TMPro.TextMeshProUGUI)typeof(DeputyGenericTutorialWindow).GetField("Message", Private).GetValue(tutorial)).text);
		GameHost.Play("click TutorialWindow/CloseButton", "wait 0.5");
		Assert.False(tutorial.IsOpen);
		var continueButton = (UnityEngine.UI.Button)typeof(MafiaWarsScreen).GetField("ContinueButton", Private).GetValue(screen);
		Assert.True(GameHost.RunUntil(() => continueButton.interactable, 10f));
		var sands = (TMPro.TextMeshProUGUI)typeof(MafiaWarsScreen).GetField("SandsPoints", Private).GetValue(screen);
		Assert.Equal("1", sands.text);
		// Its Continue goes on to the shift's end, and that to the next day.
		GameHost.Play("click Continue");
		Assert.True(GameHost.RunUntil(() => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "ShiftEnd", 5f));
		Assert.True(GameHost.RunUntil(() => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "DayStart" && state.Day == GameParametersDatabase.Instance.MafiaWarsStartDay + 1, 10f));

		// On the war's last day the winner's message stands in for the continue button, and closing it goes on to the shift's end.
		state.Day = GameParametersDatabase.Instance.MafiaWarsStartDay + GameParametersDatabase.Instance.MafiaWarsDuration - 1;
		GameLevelManager.LoadLevel("MafiaWars");
		Assert.True(GameHost.RunUntil(() => BaseWindowSingleton<GenericMessageWindow>.Instance != null && BaseWindowSingleton<GenericMessageWindow>.Instance.CompletelyOpen, 10f));
		Assert.Contains(TextDatabase.GetLocalizedText("MafiaWarsSandsWonTitle"), GameHost.Play("show GenericMessageWindow"));
		GameHost.Play("click GenericMessageWindow(Clone)/CloseButton");
		Assert.True(GameHost.RunUntil(() => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "ShiftEnd", 5f));
	}

	// City Hall

	[Fact]
	public void CityHallAnswersARequestOnTheNextDay()
	{
		var state = StartShift(8);
		int slots = state.Employees.CopSlots;
		// Its close button closes the requests window and sends nothing.
		GameHost.Play("wait 1", "click CityHall", "wait 1", "click CityHallRequestsWindow(Clone)/CloseButton", "wait 1");
		Assert.False(CityHallRequestsWindow.Instance.IsOpen);
		Assert.True(state.CityHall.CanSendARequest);
		GameHost.Play("click CityHall", "click NewOfficer", "wait 0.1", "click SendButton");

		Assert.False(state.CityHall.CanSendARequest);
		Assert.False(HasMessage("CityHallRequestResultMessageTitle"));

		NextShift();
		GameHost.Play("click " + TextDatabase.GetLocalizedText("CityHallRequestResultMessageTitle"), "wait 1");
		Assert.True(CityHallRequestResultWindow.Instance.IsOpen);
		Assert.Equal(slots + 1, state.Employees.CopSlots);
		Assert.Empty(state.CityHall.Requests);
		// The answer's Proceed opens the labour market to hire the new officer; the station's close button closes it.
		GameHost.Play("click Proceed", "wait 1");
		Assert.False(CityHallRequestResultWindow.Instance.IsOpen);
		var station = BaseWindowSingleton<PoliceStationWindow>.Instance;
		Assert.True(station.IsOpen);
		Assert.True(UnityEngine.Object.FindObjectOfType<LabourMarketTab>().gameObject.activeInHierarchy);
		GameHost.Play("click PoliceStationWindow(Clone)/CloseButton", "wait 1");
		Assert.False(station.IsOpen);
	}

	[Fact]
	public void TortureCostsCityHallLoyaltyTheNextMorning()
	{
		var state = StartShift(8);
		int loyalty = state.CityHall.Loyalty;
		int salary = state.Jack.Salary;
		state.CityHall.OnTortureUsed();
		state.CityHall.OnSuspectDiedUnderTorture();
		var errors = new List<string>();
		Application.LogCallback log = (text, stack, type) => { if (type == LogType.Exception || type == LogType.Error) errors.Add(text); };
		Application.logMessageReceived += log;
		try
		{
			NextShift();
		}
		finally
		{
			Application.logMessageReceived -= log;
		}

		// A death costs more loyalty and salary, and a slot or an officer through the penalty window.
		Assert.Empty(errors);
		Assert.Contains(typeof(EmployeeSlotPenaltyWindow), ClosedAtStart);
		Assert.Equal(loyalty + GameParametersDatabase.Instance.TortureDeathCHLPenalty, state.CityHall.Loyalty);
		Assert.Equal(salary + Mathf.RoundToInt(GameParametersDatabase.Instance.TortureDeathSalaryPenaltyPercent / 100f * salary), state.Jack.Salary);
		Assert.False(state.CityHall.TortureUsed);
		Assert.False(state.CityHall.SuspectDiedUnderTorture);
	}

	// Labour Union

	[Fact]
	public void UnionTriggerMissionOpensTheUnionAndItsServices()
	{
		var state = StartShift(GameParametersDatabase.Instance.LabourUnionTriggerDayStart);
		var mission = Call<LabourUnionMission>();
		Assert.NotNull(mission);
		SendThroughItsWindow(state, mission.Title, mission.NumCops);
		Assert.True(GameHost.RunUntil(() => state.LabourUnion.IsAvailable, 30f));
		Assert.True(ClickableBuildingSingleton<LabourUnionBuildingOnTheMap>.Instance.Interactable);
		// The chief's message's Proceed closes it and brings the pay.
		ReadTheMissionsResult();

		state.Jack.Money = 5000;
		GameHost.Play("click LabourUnion", "click NoMunicipal", "click NoMunicipal/Confirmation/Yes");
		Assert.True(state.LabourUnion.NoMunicipalServiceBought);
		Assert.Contains("NoMunicipal (off)", GameHost.Play("click OK", "show NoMunicipal"));
		GameHost.Play("click LabourUnionServicesWindow(Clone)/CloseButton", "wait 1");
		Assert.False(LabourUnionServicesWindow.Instance.IsOpen);

		// The union's own missions come on their days, after its trigger days.
		LabourUnionMission job = null;
		while (job == null && state.Day <= GameParametersDatabase.Instance.LabourUnionTriggerDayEnd + 5)
		{
			NextShift();
			GameManager.TimeScale = 60f;
			GameHost.RunUntil(() => (job = Call<LabourUnionMission>()) != null || state.ShiftFinished, 10f);
		}
		Assert.NotNull(job);
		Assert.False(job.IsTriggerMission);
		Assert.True(state.Day > GameParametersDatabase.Instance.LabourUnionTriggerDayEnd);
	}

	[Fact]
	public void ComplaintGoesToAHearingWhereBoughtSilenceWins()
	{
		var state = StartShift(8);
		state.LabourUnion.FileAComplaint(false);
		NextShift();
		Assert.Equal(1, state.LabourUnion.ComplaintStep);
		NextShift();
		Assert.True(state.LabourUnion.IsInterrogationScheduled);
		Assert.Equal(2, state.LabourUnion.WitnessIds.Count);
		// The deputy sells the names, which come in a message, and then the silence.
		state.Jack.Money = 5000;
		ClickMapButton<DeputySevicesButton>();
		Assert.True(DeputyServicesWindow.Instance.IsOpen);
		Assert.Contains("BuySilence (off)", GameHost.Play("show BuySilence"));
		Assert.Contains("BuyNames (off)", GameHost.Play("click BuyNames", "click Yes", "click OK", "show BuyNames"));
		GameManager.TimeScale = 60f;
		OpenMessage("WitnessNamesTitle");
		Assert.True(state.LabourUnion.KnowTheNames);
		Assert.Equal(2, GenericMessageWindow.Instance.GetComponentsInChildren<EmployeeCard>().Count(c => c.Employee != null && state.LabourUnion.WitnessIds.Contains(c.Employee.Id)));
		// The silence is on sale once the names are known, when the deputy's window opens again.
		GameHost.Play("click DeputyServicesWindow(Clone)/CloseButton", "wait 1");
		Assert.False(DeputyServicesWindow.Instance.IsOpen);
		ClickMapButton<DeputySevicesButton>();
		GameHost.Play("click BuySilence", "click Yes");
		Assert.True(state.LabourUnion.SilenceBought);

		NextShift();
		NextShift();
		Assert.Equal(12, state.Day);
		Assert.False(state.LabourUnion.FiledAComplaint);
		// A lost hearing would bring the prosecutor's warning later that day.
		GameManager.TimeScale = 60f;
		GameHost.Run(4f);
		Assert.True(state.HoursPassed > 15);
		Assert.False(HasMessage("UnionComplaintTitle"));
	}

	// Church

	[Fact]
	public void ChurchTriggerMissionOpensTheChurchAndTheBishopsAnswerBringsThePay()
	{
		var state = StartShift(GameParametersDatabase.Instance.ChurchTriggerDayStart);
		var mission = Call<ChurchMission>();
		Assert.True(mission.IsTriggerMission);
		SendThroughItsWindow(state, mission.Location.Name, mission.NumCops);
		Assert.True(GameHost.RunUntil(() => state.Church.IsAvailable, 30f));
		Assert.True(ClickableBuildingSingleton<ChurchBuildingOnTheMap>.Instance.Interactable);
		ReadTheMissionsResult();
	}

	[Fact]
	public void ChurchSellsOneBurialAndEliminationClosesIt()
	{
		var state = StartShift(8);
		state.Church.IsAvailable = true;
		state.Jack.Money = 10000;

		var shown = GameHost.Play("wait 1", "click Church", "click Burial", "click Yes", "click OK", "show ChurchServicesWindow");

		Assert.Equal(10000 - GameParametersDatabase.Instance.ChurchServiceBurialPrice, state.Jack.Money);
		Assert.Contains("BurialInAbsentia (off)", shown);
		Assert.Contains("/Homily", shown);
		Assert.DoesNotContain("Homily (off)", shown);
		GameHost.Play("click ChurchServicesWindow(Clone)/CloseButton", "wait 1");
		Assert.False(ChurchServicesWindow.Instance.IsOpen);
		state.Church.Eliminate();
		Assert.False(ClickableBuildingSingleton<ChurchBuildingOnTheMap>.Instance.Interactable);
	}

	// Atticus

	[Fact]
	public void AtticusTriggerMissionOpensHimAndHisFactoryPaysOnceHeIsDefeated()
	{
		var state = StartShift(GameParametersDatabase.Instance.AtticusTriggerStartDay);
		var mission = Call<AtticusMission>();
		Assert.True(mission.IsTriggerMission);
		SendThroughItsWindow(state, mission.Title, mission.NumCops);
		Assert.True(GameHost.RunUntil(() => state.Atticus.IsAvailable, 30f));
		ReadTheMissionsResult();

		// After the sweet war is lost, his factory's income comes each morning and is paid when its message is read.
		state.Atticus.Defeat();
		NextShift();
		int money = state.Jack.Money;
		int income = state.Atticus.SweetFactoryIncome;
		Assert.InRange(income, GameParametersDatabase.Instance.SweetFactoryIncomeMin - 99, GameParametersDatabase.Instance.SweetFactoryIncomeMax);
		OpenMessage("SweetFactoryIncomeTitle");
		Assert.Equal(money + income, state.Jack.Money);
		Assert.Equal(0, state.Atticus.SweetFactoryIncome);
	}

	[Fact]
	public void AtticusSellsSlotsAndKeepsTheSecretAccount()
	{
		var state = StartShift(8);
		state.Atticus.IsAvailable = true;
		state.Jack.Money = 2500;
		int slots = state.Employees.DetectivesSlots;
		int officerSlots = state.Employees.CopSlots;
		GameHost.Play("wait 1", "click AtticusCorp", "click DetectiveSlot");
		Assert.True(AtticusServicesWindow.Instance.IsOpen);
		Assert.Equal(slots + 1, state.Employees.DetectivesSlots);
		Assert.Equal(1500, state.Jack.Money);

		GameHost.Play("click SecretAccount");
		Assert.Equal(1000, state.Atticus.SecretAccountAmount);
		Assert.Equal(500, state.Jack.Money);
		// Money in the secret account does not pay for services.
		Assert.Contains("OfficerSlot (off)", GameHost.Play("click OfficerSlot", "show OfficerSlot"));
		Assert.Equal(officerSlots, state.Employees.CopSlots);
		GameHost.Play("click Withdraw");
		Assert.Equal(0, state.Atticus.SecretAccountAmount);
		Assert.Equal(1500, state.Jack.Money);
		GameHost.Play("click AtticusServicesWindow(Clone)/CloseButton", "wait 1");
		Assert.False(AtticusServicesWindow.Instance.IsOpen);
	}

	// The affairs window and the buildings

	[Fact]
	public void AffairsButtonOpensAFactionOnlyOnceItIsKnown()
	{
		var state = StartShift(8);
		var affairs = BaseWindowSingleton<AffairsWindow>.Instance;
		ClickMapButton<AffairsButton>();
		Assert.True(affairs.IsOpen);
		var button = affairs.GetComponentInChildren<AffairsWindowAtticusCorpButton>();
		Assert.True(button.IsUnknown);
		Assert.False(affairs.GetComponentInChildren<AffairsWindowMafiaButton>().IsUnknown);
		// An unknown faction's button is off: a click opens nothing.
		Assert.Contains("AffairsWindow(Clone)/Atticus (off)", GameHost.Play("click AffairsWindow(Clone)/Atticus", "wait 0.5", "show AffairsWindow(Clone)/Atticus"));
		Assert.False(AtticusServicesWindow.Instance.IsOpen);

		state.Atticus.IsAvailable = true;
		GameHost.Play("click AffairsWindow(Clone)/CloseButton", "wait 1");
		Assert.False(affairs.IsOpen);
		ClickMapButton<AffairsButton>();
		Assert.False(button.IsUnknown);
		GameHost.Play("click AffairsWindow(Clone)/Atticus", "wait 0.5");
		Assert.True(AtticusServicesWindow.Instance.IsOpen);
	}

	// Deputy and snitch

	[Fact]
	public void DeputySendsAnOfficerToTheAcademyAndHeGraduates()
	{
		var state = StartShift(8);
		state.Jack.Money = 5000;
		// The deputy is reached from the map only from his introduction day until the second blackout ends.
		foreach (int day in new[] { GameParametersDatabase.Instance.DeputyIntroductionDay - 1, GameParametersDatabase.Instance.SecondBlackoutEndDay, 8 })
		{
			state.Day = day;
			GameHost.Run(0.05f);
			ClickMapButton<DeputySevicesButton>();
			Assert.Equal(day == 8, DeputyServicesWindow.Instance.IsOpen);
		}
		// The cop selection's close button closes it with no one sent and nothing paid.
		GameHost.Play("click PoliceAcademy", "click Yes", "wait 1");
		var window = CopSelectionWindow.Instance;
		Assert.True(window.IsOpen);
		GameHost.Play("click CopSelectionWindow(Clone)/CloseButton", "wait 1");
		Assert.False(window.IsOpen);
		Assert.Empty(state.Deputy.CopsSentToAcademy);
		Assert.Equal(5000, state.Jack.Money);
		GameHost.Play("click PoliceAcademy", "click Yes", "wait 1");
		Assert.True(window.IsOpen);
		var card = window.GetComponentsInChildren<EmployeeCard>().Where(c => c.Employee != null && c.Employee.Type == ResourceTypes.Officer).Select(c => c.GetComponent<ResourceCard>()).First(c => c.IsInteractable);
		var cop = (Employee)card.Resource;
		GameHost.PointerClick(card);
		GameHost.Play("wait 0.1", "click AcceptButton", "wait 1");

		Assert.Contains(cop.Id, state.Deputy.CopsSentToAcademy);
		Assert.Equal(5000 - GameParametersDatabase.Instance.PoliceAcademyPrice, state.Jack.Money);
		for (int i = 0; i <= GameParametersDatabase.Instance.PoliceAcademyDays; i++)
		{
			NextShift();
		}
		Assert.DoesNotContain(cop.Id, state.Deputy.CopsSentToAcademy);

		// The deputy's message opens the academy's report on the officer; its Close button closes it.
		Assert.True(GameHost.RunUntil(() => HasMessage("Deputy"), 2f));
		GameHost.Play("click " + TextDatabase.GetLocalizedText("Deputy"), "wait 0.5");
		var report = BaseWindowSingleton<PoliceAcademyReportWindow>.Instance;
		Assert.True(report.CompletelyOpen);
		Assert.Same(cop, report.GetComponentInChildren<EmployeeCard>().Employee);
		GameHost.Play("wait 1.5", "click PoliceAcademyReportWindow(Clone)/CloseButton", "wait 0.5");
		Assert.False(report.IsOpen);
	}

	[Fact]
	public void SnitchIsPaidOnPayDayAndQuitsWithoutTheMoney()
	{
		var state = StartShift(7);
		var cop = FreeOfficers(state).First();
		state.Jack.Money = 5000;
		state.Deputy.HireAsSnitch(cop);
		state.Employees.Snitch.KillChance = -1000;

		NextShift();
		Assert.Equal(5000 - GameParametersDatabase.Instance.HireSnitchPrice - GameParametersDatabase.Instance.SnitchSalary, state.Jack.Money);
		Assert.True(state.Employees.Snitch.HaveSnitch);

		state.Jack.Money = 0;
		for (int i = 0; i < 7; i++)
		{
			NextShift();
		}
		Assert.False(state.Employees.Snitch.HaveSnitch);
		Assert.False(cop.IsSnitch);
	}
}
