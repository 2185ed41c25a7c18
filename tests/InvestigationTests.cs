using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

public class InvestigationTests
{
	private const BindingFlags Private = BindingFlags.Instance | BindingFlags.NonPublic;

	/// <summary>A new game's shift of the given day on the map, fast-forwarded.</summary>
	private static GameState StartShift(int day)
	{
		GameHost.Reset();
		GameManager.NewGame();
		GameManager.InitializeNewDay();
		while (GameManager.State.Day < day)
		{
			GameManager.InitializeNewDay();
		}
		GameHost.Load("Map");
		LayOutCanvas();
		new GameObject("EventSystem", typeof(EventSystem));
		GameManager.TimeScale = 10f;
		Assert.True(RunDayStartUntil(() => GameManager.State.HoursPassed > 0));
		return GameManager.State;
	}

	/// <summary>The canvas the map's windows lie on (the gang board scales its wires by it).</summary>
	private static void LayOutCanvas()
	{
		Object.FindObjectOfType<MapWindowManager>().gameObject.AddComponent<Canvas>();
	}

	/// <summary>Runs the start of the day, keeping on duty the staff who ask for the day off.</summary>
	private static bool RunDayStartUntil(System.Func<bool> condition)
	{
		return GameHost.RunUntil(() =>
		{
			var complaint = BaseWindowSingleton<ComplaintWindow>.Instance;
			if (complaint.IsOpen && complaint.CompletelyOpen)
			{
				GameHost.Play("click ComplaintWindow(Clone)/No");
			}
			return condition();
		}, 5f);
	}

	/// <summary>
	/// The day's case (day 5's unless another day is given) clicked on the map's call list, the shift's free
	/// detectives dealt by its dispatch window's card list clicked into its slots and sent, as the player does, and arrived.
	/// </summary>
	private static Investigation StartCase(int day = 5)
	{
		StartShift(day);
		Assert.True(GameHost.RunUntil(() => Call<Investigation>() != null, 5f));
		var investigation = Call<Investigation>();
		// The map's call cards and pins show their calls' colours.
		Assert.All(Object.FindObjectsOfType<CallListItem>(), c => Assert.Equal(1f, c.transform.Find("TitleBackground").GetComponent<UnityEngine.UI.Image>().color.a));
		Assert.All(Object.FindObjectsOfType<MapPin>(), p => Assert.Equal(1f, p.transform.Find("Background").GetComponent<UnityEngine.UI.Image>().color.a));
		var errors = new List<string>();
		Application.LogCallback log = (text, stack, type) => { if (type == LogType.Exception || type == LogType.Error) errors.Add(text); };
		Application.logMessageReceived += log;
		var window = InvestigationDispatchWindow.Instance;
		try
		{
			GameHost.Play("click " + investigation.Title);
			Assert.True(GameHost.RunUntil(() => window.CompletelyOpen, 3f));
			GameHost.Run(0.1f);
		}
		finally
		{
			Application.logMessageReceived -= log;
		}
		Assert.Empty(errors);
		var cards = DetectiveCardList.Current.GetComponentsInChildren<ResourceCard>();
		Assert.Equal(FreeDetectives(), cards.Select(c => c.Resource));
		// The window lists these cards alone, not their template.
		Assert.Equal(cards.Length, GameHost.Play("show InvestigationDispatchWindow").Split('\n').Count(l => l.Contains("[click]") && l.Contains("EmployeeCardObject")));
		foreach (Employee detective in FreeDetectives())
		{
			GameHost.Play("click " + detective.Surname);
		}
		Assert.Equal(FreeDetectives(), window.GetComponentsInChildren<ResourceSlot>().Select(s => s.GetComponentInChildren<ResourceCard>()?.Resource).Where(r => r != null));
		GameHost.Play("wait 0.1", "click SendButton");
		Assert.True(GameHost.RunUntil(() => GameManager.State.Investigations[investigation.Id] != null, 5f));
		return investigation;
	}

	private static List<Resource> FreeDetectives()
	{
		return GameManager.State.Employees.CurrentShift.Where(e => e.Type == ResourceTypes.Detective && !e.IsWorkingOnACase).Cast<Resource>().ToList();
	}

	/// <summary>The call of that kind on the map's call list (the item the player clicks).</summary>
	private static T Call<T>() where T : Assignment
	{
		var field = typeof(CallListItem).GetField("call", Private);
		return Object.FindObjectsOfType<CallListItem>().Select(i => field.GetValue(i)).OfType<T>().FirstOrDefault();
	}

	/// <summary>Clicks the message with that text, as the player does.</summary>
	private static void OpenMessage(string key)
	{
		GameHost.Play("click " + TextDatabase.GetLocalizedText(key));
	}


	/// <summary>The option buttons on show, by their text.</summary>
	private static GangInterrogationButton Option(string key)
	{
		var text = typeof(GangInterrogationButton).GetField("Text", Private);
		return Object.FindObjectsOfType<GangInterrogationButton>().FirstOrDefault(b => b.gameObject.activeInHierarchy
			&& (text.GetValue(b) as TMPro.TextMeshProUGUI)?.text == TextDatabase.GetLocalizedText(key));
	}

	/// <summary>
	/// The Red Masks' case opened from its first caught member's window, and that member (the last,
	/// caught) taken from the board's frame to the interrogation room, past his dossier.
	/// </summary>
	private static GangInterrogation Interrogate()
	{
		var state = StartShift(6);
		var gang = new Gang();
		gang.Initialize("GANG0001");
		BaseWindowSingleton<FirstGangMemberCaughtWindow>.Instance.Show(gang, () => { });
		Assert.True(GameHost.RunUntil(() => BaseWindowSingleton<FirstGangMemberCaughtWindow>.Instance.CompletelyOpen, 3f));
		GameHost.Play("click AcceptButton");
		Assert.Contains(gang, state.Gangs);
		Assert.True(GameHost.RunUntil(() => BaseWindowSingleton<GangScreen>.Instance.CompletelyOpen, 3f));
		GameHost.Play("wait 1", "click " + gang.Members[2].Name, "wait 0.5", "click Interrogate", "wait 0.5");
		var dossier = BaseWindowSingleton<GangInterrogationDossier>.Instance;
		Assert.True(GameHost.RunUntil(() => dossier.CompletelyOpen, 3f));
		var interrogation = (GangInterrogation)typeof(GangInterrogationScreen).GetField("interrogation", Private).GetValue(BaseWindowSingleton<GangInterrogationScreen>.Instance);
		Assert.Same(gang, interrogation.Gang);
		GameHost.Play("click GangInterrogationDossier(Clone)/CloseButton");
		return interrogation;
	}

	/// <summary>Asks the question and reads the answer.</summary>
	private static void Ask(string question)
	{
		Assert.True(GameHost.RunUntil(() => Option(question) != null, 3f));
		GameHost.Play("wait 1", "click " + TextDatabase.GetLocalizedText(question), "wait 1");
		// Any button goes on once the answer has been read; the options then leave.
		Assert.True(GameHost.RunUntil(() =>
		{
			Rewired.ReInput.PressButton("Action1");
			return Option(question) == null;
		}, 3f));
	}


	/// <summary>Two wrong answers, then the player chooses force.</summary>
	private static GangInterrogation Torture()
	{
		var interrogation = Interrogate();
		Ask("GANGINTERROGATION0001_QUESTION");
		Ask("GANGINTERROGATION0003_QUESTION");
		Assert.True(GameHost.RunUntil(() => Option("StartTorture") != null, 3f));
		GameHost.Play("click " + TextDatabase.GetLocalizedText("StartTorture"));
		return interrogation;
	}

	/// <summary>Chooses a torture option once it is offered and waits for its effect.</summary>
	private static void Use(string key)
	{
		Assert.True(GameHost.RunUntil(() => Option(key) != null, 3f));
		GameHost.Play("click " + TextDatabase.GetLocalizedText(key));
		Assert.True(GameHost.RunUntil(() => Option(key) == null, 3f));
		GameHost.Run(1f);
	}

	[Fact]
	public void CaseStartsFromTheMap()
	{
		var investigation = StartCase();

		Assert.Same(investigation, GameManager.State.Investigations["INVESTIGATION0001"]);
		Assert.Same(GameManager.State.Employees.CurrentShiftDetectives.Single(), investigation.LeadDetective);
		Assert.True(investigation.LeadDetective.IsWorkingOnACase);
		// The detectives' route is headed in its colour.
		Assert.NotEmpty(Object.FindObjectsOfType<RouteHead>());
		Assert.All(Object.FindObjectsOfType<RouteHead>(), h => Assert.Equal(1f, h.Color.a));
		Assert.False(InvestigationDispatchWindow.Instance.IsOpen);
		Assert.Contains(Object.FindObjectsOfType<MessageListItem>(), m => m.Message == TextDatabase.GetLocalizedText("InvestigationStartedMessage"));
	}

	[Fact]
	public void AWrongAnswerThenTheRightOnesBringTheConfession()
	{
		var interrogation = Interrogate();
		// The wrong answer asks the same pack again, without it.
		Ask("GANGINTERROGATION0001_QUESTION");
		Ask("GANGINTERROGATION0002_QUESTION");
		Ask("GANGINTERROGATION0004_QUESTION");

		var confession = BaseWindowSingleton<InterrogationConfessionWindow>.Instance;
		Assert.True(GameHost.RunUntil(() => confession.CompletelyOpen, 3f));
		Assert.True(interrogation.Gang.Members[2].IsInterrogated);
		Assert.True(interrogation.Gang.Members[1].CanBeInvestigated);
		GameHost.Play("click InterrogationConfessionWindow(Clone)/CloseButton");
		Assert.True(GameHost.RunUntil(() => BaseWindowSingleton<GangScreen>.Instance.IsOpen, 3f));
	}

	[Fact]
	public void TwoWrongAnswersEndTheQuestionsAndEndingThereClosesTheGang()
	{
		var interrogation = Interrogate();
		Ask("GANGINTERROGATION0001_QUESTION");
		Ask("GANGINTERROGATION0003_QUESTION");

		Assert.True(GameHost.RunUntil(() => Option("EndInterrogation") != null, 3f));
		Assert.NotNull(Option("StartTorture"));
		Assert.Null(Option("GANGINTERROGATION0002_QUESTION"));
		GameHost.Play("click " + TextDatabase.GetLocalizedText("EndInterrogation"));
		var confirmation = BaseWindowSingleton<ConfirmationWindow>.Instance;
		Assert.True(GameHost.RunUntil(() => confirmation.CompletelyOpen, 3f));
		confirmation.OnYes();
		Assert.True(GameHost.RunUntil(() => interrogation.Gang.IsClosed, 3f));
		Assert.False(interrogation.Gang.Members[2].IsInterrogated);
	}

	[Fact]
	public void TortureBreaksTheSuspectAndCityHallPenalisesItTheNextDay()
	{
		var interrogation = Torture();
		Use("TortureSlapping");
		Assert.Equal(0.9f, interrogation.HP, 3);
		Assert.Equal(0.8f, interrogation.WP, 3);
		Use("TortureSleepDeprivation");
		Use("TortureSleepDeprivation");
		Use("TortureSleepDeprivation");
		Assert.True(interrogation.IsTortureSuccessful);

		var confession = BaseWindowSingleton<InterrogationConfessionWindow>.Instance;
		Assert.True(GameHost.RunUntil(() => confession.CompletelyOpen, 3f));
		Assert.True(interrogation.Gang.Members[2].IsInterrogated);
		GameHost.Play("click InterrogationConfessionWindow(Clone)/CloseButton");
		Assert.True(GameHost.RunUntil(() => BaseWindowSingleton<GangScreen>.Instance.IsOpen, 3f));

		var state = GameManager.State;
		int loyalty = state.CityHall.Loyalty;
		GameManager.EndTheDay();
		GameManager.InitializeNewDay();
		GameHost.Load("Map");
		var warning = BaseWindowSingleton<GenericMessageWindow>.Instance;
		Assert.True(RunDayStartUntil(() => warning.CompletelyOpen));
		warning.Close();
		Assert.True(GameHost.RunUntil(() => state.CityHall.Loyalty == loyalty + GameParametersDatabase.Instance.TortureCHLPenalty, 3f));
	}

	[Fact]
	public void AFaintedSuspectIsReanimatedOnceAndDiesTheSecondTime()
	{
		var interrogation = Torture();
		Use("TortureBeating");
		Use("TortureBeating");
		Assert.True(interrogation.HasFainted);
		Assert.False(interrogation.IsDead);
		var message = BaseWindowSingleton<GangInterrogationMessageWindow>.Instance;
		Assert.True(GameHost.RunUntil(() => message.CompletelyOpen, 3f));
		GameHost.Play("click GangInterrogationMessageWindow(Clone)/CloseButton");

		Assert.True(GameHost.RunUntil(() => Option("Reanimate") != null, 3f));
		Assert.Null(Option("TortureBeating"));
		Use("Reanimate");
		Assert.Equal(GameParametersDatabase.Instance.TortureHealthAfterReanimate / 100f, interrogation.HP, 3);

		Use("TortureBeating");
		Assert.True(interrogation.IsDead);
		Assert.True(interrogation.Gang.IsClosed);
		Assert.True(GameHost.RunUntil(() => message.CompletelyOpen, 3f));
		GameHost.Play("click GangInterrogationMessageWindow(Clone)/CloseButton");
		Assert.True(GameHost.RunUntil(() => BaseWindowSingleton<GangScreen>.Instance.IsOpen, 3f));
		Assert.Null(Option("Reanimate"));
	}

	[Fact]
	public void CluesComeInLateInTheShiftAndTheDailyReportShowsThem()
	{
		var investigation = StartCase();
		Assert.Empty(investigation.FramesFound);
		Assert.True(GameHost.RunUntil(() => investigation.FramesFound.Count > 0, 10f));
		Assert.True(GameManager.State.HoursPassed >= GameManager.State.DayLengthInHours - 2);
		Assert.Equal(3, investigation.FramesFound.Count);
		Assert.Equal(investigation.FramesFound, investigation.NewFramesThisDay);
		Assert.NotEqual(InvestigationResults.DetectiveDies, investigation.Result);

		// Once a day: the rest of the shift brings nothing more.
		GameHost.Run(1f);
		Assert.Equal(3, investigation.FramesFound.Count);

		OpenMessage("InvestigationReportMessage");
		var report = BaseWindowSingleton<InvestigationReportWindow>.Instance;
		Assert.True(GameHost.RunUntil(() => report.CompletelyOpen, 3f));
		var frames = (Transform)typeof(InvestigationReportWindow).GetField("FramesList", Private).GetValue(report);
		Assert.Equal(3, frames.childCount);
		// Its text is its result's own, told apart from every other result's.
		string text = ((TMPro.TextMeshProUGUI)typeof(InvestigationReportWindow).GetField("Message", Private).GetValue(report)).text;
		Assert.Equal(investigation.Result, Assert.Single(System.Enum.GetValues<InvestigationResults>(), r => TextDatabase.GetLocalizedText("InvestigationReport" + r) == text));
		GameHost.Play("click InvestigationReportWindow(Clone)/CloseButton");
		Assert.True(GameHost.RunUntil(() => !report.IsOpen, 3f));

		// The next day the other shift's starting detective joins the case through its card's detectives window; with one of
		// the two on each day's shift, the daily rolls bring the three right frames within the case's days.
		var lead = investigation.LeadDetective;
		while (GameManager.State.Day < 9 && !new[] { 1, 2, 5 }.All(investigation.FramesFound.Contains))
		{
			GameManager.EndTheDay();
			GameManager.InitializeNewDay();
			if (investigation.Detectives.Count == 0)
			{
				var other = GameManager.State.Employees.CurrentShiftDetectives.Single();
				GameHost.Play("click InvestigationsButton", "wait 1", "click DetectivesButton", "wait 1", "click " + other.Surname, "wait 0.5",
					"click InvestigationDetectivesWindow(Clone)/CloseButton", "wait 1", "click InvestigationsWindow(Clone)/CloseButton", "wait 1");
				Assert.Equal(new[] { other }, investigation.Detectives);
			}
			investigation.Simulate();
		}
		Assert.Same(lead, investigation.LeadDetective);
		Assert.Subset(investigation.FramesFound.ToHashSet(), new HashSet<int> { 1, 2, 5 });
	}

	[Fact]
	public void CheckSolutionJudgesTheOrderOnTheWallAndSolvingSpawnsTheArrests()
	{
		var investigation = StartCase();
		investigation.FramesFound.AddRange(new[] { 1, 2, 3, 5 });
		investigation.FramesOnTheWall[0] = 5;
		investigation.FramesOnTheWall[1] = 2;
		investigation.FramesOnTheWall[2] = 1;
		Assert.False(investigation.CheckSolution());
		Assert.False(investigation.SequenceIsSolved);
		Assert.Null(Call<InvestigationArrest>());

		investigation.FramesOnTheWall[0] = 2;
		investigation.FramesOnTheWall[1] = 5;
		Assert.True(investigation.CheckSolution());
		Assert.True(investigation.SequenceIsSolved);
		Assert.Equal(5, investigation.DaySolved);
		Assert.True(investigation.LeadDetective.IsWorkingOnACase);
		Assert.True(GameHost.RunUntil(() => Object.FindObjectsOfType<CallListItem>().Length >= 2 && Call<InvestigationArrest>() != null, 2f));
		Assert.Equal(GameManager.State.Investigations.Investigations.Count, 1);
	}

	[Fact]
	public void ArrestsComeBackDailyUntilTheDeadlineThenTheSuspectsEscape()
	{
		var investigation = StartCase();
		investigation.FramesOnTheWall[0] = 2;
		investigation.FramesOnTheWall[1] = 5;
		investigation.FramesOnTheWall[2] = 1;
		Assert.True(investigation.CheckSolution());
		var state = GameManager.State;

		state.Day = investigation.DaySolved + GameParametersDatabase.Instance.InvestigationArrestDeadline - 1;
		investigation.EndTheDay();
		investigation.StartTheDay();
		Assert.False(investigation.SuspectHasEscaped);

		state.Day++;
		investigation.EndTheDay();
		investigation.StartTheDay();
		Assert.True(investigation.SuspectHasEscaped);
		Assert.True(investigation.CaseIsClosed);
		Assert.True(investigation.CaseClosedProfessionalismChanges[investigation.LeadDetective.Id].Change < 0);

		// The message opens the closed case's window; its close lets the lead go.
		GameHost.Run(0.5f);
		OpenMessage("SuspectEscapedMessage");
		var closed = BaseWindowSingleton<CaseClosedWindow>.Instance;
		Assert.True(GameHost.RunUntil(() => closed.CompletelyOpen, 3f));
		Assert.True(investigation.LeadDetective.IsWorkingOnACase);
		GameHost.Play("click CaseClosedWindow(Clone)/CloseButton");
		Assert.True(GameHost.RunUntil(() => !investigation.LeadDetective.IsWorkingOnACase, 3f));
	}

	[Fact]
	public void ARaidOnTheDecoyLeavesTheCaseOpenAndTheRightHideoutClosesIt()
	{
		var investigation = StartCase();
		investigation.FramesOnTheWall[0] = 2;
		investigation.FramesOnTheWall[1] = 5;
		investigation.FramesOnTheWall[2] = 1;
		Assert.True(investigation.CheckSolution());

		investigation.OnArrestLocationInvestigated(1, false);
		Assert.False(investigation.CaseIsClosed);
		investigation.OnArrestLocationInvestigated(0, true);
		Assert.True(investigation.AllSuspectsCaught);
		Assert.Equal(1, GameManager.State.Investigations.NumCasesSolved);
	}

	[Fact]
	public void OfficersSentToTheHideoutCloseTheCase()
	{
		var investigation = StartCase();
		investigation.FramesOnTheWall[0] = 2;
		investigation.FramesOnTheWall[1] = 5;
		investigation.FramesOnTheWall[2] = 1;
		Assert.True(investigation.CheckSolution());
		var field = typeof(CallListItem).GetField("call", Private);
		var items = Object.FindObjectsOfType<CallListItem>().Where(i => field.GetValue(i) is InvestigationArrest).ToList();
		Assert.Equal(2, items.Count);
		var item = items.Single(i => !((InvestigationArrest)field.GetValue(i)).IsWrongPlace);
		var hideout = (InvestigationArrest)field.GetValue(item);
		Assert.DoesNotContain(TextDatabase.GetLocalizedText("INVESTIGATION0001_SUSPECTNAME3"), hideout.ArrestTitle);

		// The hideout's call (by its place) opens the window, with tutorials on (the shift start's Yes) first under its tutorial,
		// closed by its button; two officers' cards from the map's list are clicked into its slots and sent; the lead, on
		// shift, goes first.
		GameSettings.Current.Tutorial.IsEnabled = true;
		GameHost.Play("click " + item.GetComponentsInChildren<TMPro.TextMeshProUGUI>().Single(t => t.name == "PlaceText").text);
		var window = ArrestDispatchWindow.Instance;
		Assert.True(GameHost.RunUntil(() => window.CompletelyOpen, 3f));
		Assert.Same(hideout, window.Assignment);
		Assert.Contains(TextDatabase.GetLocalizedText("ArrestTutorialTitle"), GameHost.Play("show ArrestDispatchWindow(Clone)/Tutorial"));
		GameHost.Play("click ArrestDispatchWindow(Clone)/Tutorial/Window/Button", "wait 1");
		Assert.True(GameSettings.Current.Tutorial.ShownArrest);
		var cops = GameManager.State.Employees.CurrentShiftCops.Take(2).ToList();
		GameHost.Play(cops.Select(c => "click " + c.Surname).ToArray());
		GameHost.Play("wait 0.1", "click SendButton");
		Assert.Equal(cops.Cast<Resource>().Prepend(investigation.LeadDetective), hideout.AllocatedResources);
		Assert.True(GameHost.RunUntil(() => hideout.IsCallFinished, 5f));
		Assert.True(investigation.ArrestLocationsInvestigated[0]);
		Assert.True(investigation.CaseIsClosed);
		Assert.NotEqual(investigation.AllSuspectsCaught, investigation.SuspectHasEscaped);
	}

	[Fact]
	public void AnArchivedCaseReopensWithTheDetectivesSentAndTakesMoreDetectives()
	{
		var investigation = StartCase();
		var lead = investigation.LeadDetective;
		// The case's card in the investigations window archives it: the card greys out.
		GameHost.Play("click InvestigationsButton", "wait 1", "click ArchiveButton");
		Assert.True(investigation.IsArchived);
		Assert.False(InvestigationsWindow.Instance.GetComponentInChildren<InvestigationCard>().GetComponent<UnityEngine.UI.Button>().interactable);
		Assert.Null(investigation.LeadDetective);
		Assert.False(lead.IsWorkingOnACase);
		investigation.Simulate();
		Assert.Empty(investigation.FramesFound);
		GameHost.Play("click InvestigationsWindow(Clone)/CloseButton", "wait 1");
		Assert.False(InvestigationsWindow.Instance.IsOpen);

		investigation.SendOfficers(new List<Resource> { lead });
		Assert.False(investigation.IsArchived);
		Assert.True(investigation.HasReopened);
		Assert.Same(lead, investigation.LeadDetective);

		// The reopened case's card opens its detectives window.
		GameHost.Play("click InvestigationsButton", "wait 1", "click DetectivesButton", "wait 1");
		var window = BaseWindowSingleton<InvestigationDetectivesWindow>.Instance;
		Assert.True(window.IsOpen);
		var extra = GameManager.State.Employees.Employees.First(e => e.Type == ResourceTypes.Detective && e != lead);
		// A detective's card as the card list deals it.
		var card = Object.Instantiate(Resources.Load<ResourceCard>("Prefabs/ResourceCard"));
		card.GetComponentInChildren<EmployeeCard>().Initialize(extra);
		Assert.True(window.AddResource(card));
		Assert.Contains(extra, investigation.Detectives);
		Assert.True(extra.IsWorkingOnACase);
		Assert.True(window.RemoveResource(card));
		Assert.DoesNotContain(extra, investigation.Detectives);
		Assert.False(extra.IsWorkingOnACase);
		GameHost.Play("click InvestigationDetectivesWindow(Clone)/CloseButton", "wait 1");
		Assert.False(window.IsOpen);
	}

	[Fact]
	public void TheFirstCaughtMemberOpensTheGangsCaseAndTheBoardInvestigatesArrestsAndEliminates()
	{
		// Day 6's case, the gang's first: its message and its card open its screen, where its frames put in order solve it.
		var investigation = StartCase(6);
		var state = GameManager.State;
		Assert.True(investigation.WillOpenGangInvestigation);
		investigation.FramesFound.AddRange(new[] { 1, 3, 4, 6 });
		var screen = InvestigationScreen.Instance;
		var grid = (Transform)typeof(InvestigationScreen).GetField("FramesGrid", Private).GetValue(screen);
		OpenMessage("InvestigationStartedMessage");
		Assert.True(GameHost.RunUntil(() => screen.CompletelyOpen && grid.GetComponentsInChildren<InvestigationFrame>().Length == 4, 3f));
		GameHost.Play("click InvestigationScreen(Clone)/CloseButton");
		Assert.True(GameHost.RunUntil(() => !screen.IsOpen, 3f));
		GameHost.Play("click InvestigationsButton", "wait 1", "click DetailsButton");
		Assert.True(GameHost.RunUntil(() => screen.CompletelyOpen && grid.GetComponentsInChildren<InvestigationFrame>().Length == 4, 3f));
		PutOnTheWall(grid, 3, 6, 1, 4);
		Assert.True(GameHost.RunUntil(() => investigation.SequenceIsSolved, 2f));
		GameHost.Play("click Solved/CloseButton");
		Assert.True(GameHost.RunUntil(() => !screen.IsOpen, 3f));
		investigation.OnArrestLocationInvestigated(0, true);
		Assert.Equal(new[] { "GANG0001" }, state.Investigations.GangInvestigationsToOpen);

		GameManager.EndTheDay();
		GameManager.InitializeNewDay();
		GameHost.Load("Map");
		LayOutCanvas();
		var caught = BaseWindowSingleton<FirstGangMemberCaughtWindow>.Instance;
		Assert.True(RunDayStartUntil(() => caught.CompletelyOpen));
		GameHost.Play("click AcceptButton");
		var board = BaseWindowSingleton<GangScreen>.Instance;
		Assert.True(GameHost.RunUntil(() => board.CompletelyOpen && Object.FindObjectsOfType<GangFrame>().Length > 1, 3f));
		var gang = board.Gang;
		Assert.Same(gang, state.Gangs["GANG0001"]);
		Assert.True(gang.IsBeingInvestigated);
		Assert.True(gang.Members[2].NeedsInterrogation);
		Assert.False(gang.Members[1].CanBeInvestigated);
		// City Hall's assignment to eliminate the gang comes with it, its text whole.
		Assert.DoesNotContain("{0}", state.CityHall.Assignments.Single(a => a.Id == "SPECIALASSIGNMENT002").Message);

		// Once the caught member has talked, the board sends detectives after the next one.
		new GangInterrogation(gang).Success();
		var frames = Object.FindObjectsOfType<GangFrame>().Length;
		GameHost.Run(1f);
		board.Show(gang);
		Assert.True(GameHost.RunUntil(() => Object.FindObjectsOfType<GangFrame>().Length == frames, 3f));
		Assert.True(gang.Members[1].CanBeInvestigated);
		// The member's frame opens its menu, whose item sends detectives after him.
		GameHost.Play("wait 1", "click " + gang.Members[1].Name, "wait 0.5", "click Investigate");
		var dispatch = InvestigationDispatchWindow.Instance;
		Assert.True(GameHost.RunUntil(() => dispatch.CompletelyOpen, 3f));
		Assert.Equal("INVESTIGATION0003", dispatch.Assignment.Id);
		dispatch.Close();

		// The leader caught, eliminating the gang pays his reward.
		gang.Members[0].IsCaught = true;
		GameHost.Run(1f);
		board.Show(gang);
		Assert.True(GameHost.RunUntil(() => board.CompletelyOpen && Object.FindObjectsOfType<GangFrame>().Length == frames, 3f));
		int money = state.Jack.Money;
		GameHost.Play("wait 1", "click " + gang.Members[0].Name, "wait 0.5", "click Eliminate", "wait 0.5");
		Assert.True(gang.IsEliminated);
		Assert.Equal(money + gang.Members[0].ArrestReward, state.Jack.Money);
		// The gang's eliminated window, then the leader's reward, each closed by its button; then the board closes.
		var eliminated = BaseWindowSingleton<GangEliminatedWindow>.Instance;
		Assert.True(GameHost.RunUntil(() => eliminated.CompletelyOpen, 5f));
		GameHost.Play("click GangEliminatedWindow(Clone)/CloseButton");
		var reward = BaseWindowSingleton<GangMemberArrestRewardWindow>.Instance;
		Assert.True(GameHost.RunUntil(() => reward.CompletelyOpen, 3f));
		GameHost.Play("click GangMemberArrestRewardWindow(Clone)/CloseButton");
		Assert.True(GameHost.RunUntil(() => !reward.IsOpen && !board.IsOpen, 3f));
	}

	/// <summary>Clicks the grid's slots holding those frames, in that order.</summary>
	private static void PutOnTheWall(Transform grid, params int[] frames)
	{
		foreach (int frame in frames)
		{
			GameHost.Play("wait 0.1", "click Grid/" + grid.GetComponentsInChildren<InvestigationFrameSlot>().First(s => s.Frame != null && s.Frame.FrameId == frame).name, "wait 0.1");
		}
	}

	[Fact]
	public void FramesPutInOrderOnTheCaseScreenSolveTheSequence()
	{
		var investigation = StartCase();
		investigation.FramesFound.AddRange(new[] { 1, 2, 3, 5 });
		var screen = InvestigationScreen.Instance;
		var grid = (Transform)typeof(InvestigationScreen).GetField("FramesGrid", Private).GetValue(screen);
		// The map's investigations button lists the case (on the introduction day too, once a case is open); its card opens the screen.
		GameManager.State.Day = GameParametersDatabase.Instance.InvestigationIntroductionDay;
		GameHost.Run(0.05f);
		GameHost.Play("click InvestigationsButton");
		GameManager.State.Day = 5;
		Assert.True(GameHost.RunUntil(() => InvestigationsWindow.Instance.CompletelyOpen, 3f));
		GameHost.Play("click DetailsButton");
		Assert.True(GameHost.RunUntil(() => screen.CompletelyOpen && grid.GetComponentsInChildren<InvestigationFrame>().Length == 4, 3f));

		var errors = new List<string>();
		Application.LogCallback log = (text, stack, type) => { if (type == LogType.Exception || type == LogType.Error) errors.Add(text); };
		Application.logMessageReceived += log;
		// A click on a grid slot puts its frame on the wall; a wrong order solves nothing, and the clear-all button takes
		// the frames back to the grid.
		PutOnTheWall(grid, 5, 2, 1);
		Assert.Equal(new[] { 5, 2, 1 }, investigation.FramesOnTheWall);
		Assert.False(investigation.SequenceIsSolved);
		GameHost.Play("press Action1", "wait 0.2");
		Assert.Equal(new[] { 0, 0, 0 }, investigation.FramesOnTheWall);
		PutOnTheWall(grid, 2, 5, 1);
		Assert.True(GameHost.RunUntil(() => investigation.SequenceIsSolved, 2f));
		// The solved window names the lead detective; its close closes the screen and the investigations window.
		Assert.True(GameHost.RunUntil(() => screen.GetComponentsInChildren<EmployeeCard>().Any(c => c.Employee == investigation.LeadDetective), 2f));
		Assert.Equal(3, grid.GetComponentsInChildren<InvestigationFrame>().Single().FrameId);
		GameHost.Play("click Solved/CloseButton");
		Assert.True(GameHost.RunUntil(() => !screen.IsOpen && !InvestigationsWindow.Instance.IsOpen, 3f));
		Application.logMessageReceived -= log;
		Assert.Empty(errors);
		Assert.Equal(new[] { 2, 5, 1 }, investigation.FramesOnTheWall);
		Assert.NotNull(Call<InvestigationArrest>());
	}
}
