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
		LayOutRoads();
		new GameObject("EventSystem", typeof(EventSystem));
		GameManager.TimeScale = 10f;
		Assert.True(RunDayStartUntil(() => GameManager.State.HoursPassed > 0));
		return GameManager.State;
	}

	/// <summary>
	/// The editor's road network in the map scene: the station and one crossing, and the road between.
	/// </summary>
	private static void LayOutRoads()
	{
		var planner = Object.FindObjectOfType<MapRoutePlanner>();
		var nodesRoot = (Transform)typeof(MapRoutePlanner).GetField("NodesRoot", Private).GetValue(planner);
		var start = new GameObject("Station").transform;
		start.SetParent(nodesRoot);
		var crossing = new GameObject("Crossing").transform;
		crossing.SetParent(nodesRoot);
		crossing.localPosition = new Vector3(200f, 0f, 0f);
		typeof(MapRoutePlanner).GetField("StartNode", Private).SetValue(planner, start);
		planner.Connections = new[] { new RouteConnection { NodeIndex1 = 0, NodeIndex2 = 1 } };
	}

	/// <summary>Runs the start of the day, keeping on duty the staff who ask for the day off.</summary>
	private static bool RunDayStartUntil(System.Func<bool> condition)
	{
		return GameHost.RunUntil(() =>
		{
			var complaint = BaseWindowSingleton<ComplaintWindow>.Instance;
			if (complaint.IsOpen && complaint.CompletelyOpen)
			{
				complaint.OnNo();
			}
			return condition();
		}, 5f);
	}

	/// <summary>Day 5's case, its detectives sent from its dispatch window and arrived.</summary>
	private static Investigation StartCase()
	{
		StartShift(5);
		Assert.True(GameHost.RunUntil(() => Call<Investigation>() != null, 5f));
		Map.ShowDispatchWindow(Call<Investigation>());
		var investigation = (Investigation)InvestigationDispatchWindow.Instance.Assignment;
		investigation.SendOfficers(FreeDetectives());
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
		var item = Object.FindObjectsOfType<MessageListItem>().First(m => m.Message == TextDatabase.GetLocalizedText(key));
		typeof(ListUIItem).GetMethod("OnClick", Private).Invoke(item, null);
	}


	private static void Click(ListUIItem item)
	{
		item.GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
	}

	/// <summary>The option buttons on show, by their text.</summary>
	private static GangInterrogationButton Option(string key)
	{
		var text = typeof(GangInterrogationButton).GetField("Text", Private);
		return Object.FindObjectsOfType<GangInterrogationButton>().FirstOrDefault(b => b.gameObject.activeInHierarchy
			&& (text.GetValue(b) as TMPro.TextMeshProUGUI)?.text == TextDatabase.GetLocalizedText(key));
	}

	/// <summary>
	/// The Red Masks' case opened and its first caught member in the interrogation room, past his
	/// dossier.
	/// </summary>
	private static GangInterrogation Interrogate()
	{
		var state = StartShift(6);
		var gang = new Gang();
		gang.Initialize("GANG0001");
		BaseWindowSingleton<FirstGangMemberCaughtWindow>.Instance.Show(gang, () => { });
		BaseWindowSingleton<FirstGangMemberCaughtWindow>.Instance.Accept();
		Assert.Contains(gang, state.Gangs);
		Assert.True(GameHost.RunUntil(() => BaseWindowSingleton<GangScreen>.Instance.CompletelyOpen, 3f));
		var screen = BaseWindowSingleton<GangInterrogationScreen>.Instance;
		var interrogation = new GangInterrogation(gang);
		screen.Show(interrogation);
		var dossier = BaseWindowSingleton<GangInterrogationDossier>.Instance;
		Assert.True(GameHost.RunUntil(() => dossier.CompletelyOpen, 3f));
		dossier.Close();
		return interrogation;
	}

	/// <summary>Asks the question and reads the answer.</summary>
	private static void Ask(string question)
	{
		Assert.True(GameHost.RunUntil(() => Option(question) != null, 3f));
		GameHost.Run(1f);
		Click(Option(question));
		GameHost.Run(1f);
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
		Click(Option("StartTorture"));
		return interrogation;
	}

	/// <summary>Chooses a torture option once it is offered and waits for its effect.</summary>
	private static void Use(string key)
	{
		Assert.True(GameHost.RunUntil(() => Option(key) != null, 3f));
		Click(Option(key));
		Assert.True(GameHost.RunUntil(() => Option(key) == null, 3f));
		GameHost.Run(1f);
	}

	[Fact]
	public void CaseStartsFromTheMap()
	{
		StartShift(5);
		Assert.True(GameHost.RunUntil(() => Call<Investigation>() != null, 5f));
		Map.ShowDispatchWindow(Call<Investigation>());
		var investigation = (Investigation)InvestigationDispatchWindow.Instance.Assignment;
		var detectives = FreeDetectives();
		investigation.SendOfficers(detectives);

		Assert.True(GameHost.RunUntil(() => GameManager.State.Investigations["INVESTIGATION0001"] == investigation, 5f));
		Assert.Same(detectives[0], investigation.LeadDetective);
		Assert.True(investigation.LeadDetective.IsWorkingOnACase);
		Assert.Contains(Object.FindObjectsOfType<MessageListItem>(), m => m.Message == TextDatabase.GetLocalizedText("InvestigationStartedMessage"));
	}

	[Fact]
	public void RightAnswersBringTheConfession()
	{
		var interrogation = Interrogate();
		Ask("GANGINTERROGATION0002_QUESTION");
		Ask("GANGINTERROGATION0004_QUESTION");

		var confession = BaseWindowSingleton<InterrogationConfessionWindow>.Instance;
		Assert.True(GameHost.RunUntil(() => confession.CompletelyOpen, 3f));
		Assert.True(interrogation.Gang.Members[2].IsInterrogated);
		Assert.True(interrogation.Gang.Members[1].CanBeInvestigated);
		confession.Close();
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
		Click(Option("EndInterrogation"));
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
		confession.Close();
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
		message.Close();

		Assert.True(GameHost.RunUntil(() => Option("Reanimate") != null, 3f));
		Assert.Null(Option("TortureBeating"));
		Use("Reanimate");
		Assert.Equal(GameParametersDatabase.Instance.TortureHealthAfterReanimate / 100f, interrogation.HP, 3);

		Use("TortureBeating");
		Assert.True(interrogation.IsDead);
		Assert.True(interrogation.Gang.IsClosed);
		Assert.True(GameHost.RunUntil(() => message.CompletelyOpen, 3f));
		message.Close();
		Assert.True(GameHost.RunUntil(() => BaseWindowSingleton<GangScreen>.Instance.IsOpen, 3f));
		Assert.Null(Option("Reanimate"));
	}
}
