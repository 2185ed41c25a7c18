using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runs the day on the map: starts the shift, plays the start-of-day actions one after another,
/// then drives the clock, brings in the calls at their game hour and ticks every call of the day.
/// </summary>
public class DayManager : MonoBehaviour
{
	private class ScheduledAction
	{
		public float Time;
		public Action Action;
	}

	[SerializeField]
	private CallList CallList;

	private static DayManager instance;

	/// <summary>
	/// Never null: outside the map (the last day, the screens after the shift) an inert instance is
	/// made on first use. It starts no day and only keeps the clock of a started day running.
	/// </summary>
	public static DayManager Instance
	{
		get
		{
			if (instance == null)
			{
				DayManager inertInstance = new GameObject("DayManager").AddComponent<DayManager>();
				inertInstance.inert = true;
			}
			return instance;
		}
	}

	private bool inert;
	private bool dayRunning;
	private bool startingActionsDone;

	private Queue<Action<Action>> startingActions = new Queue<Action<Action>>();
	// The day's calls and timed actions outlive the map: the music room loads it again mid-shift.
	private static List<ScheduledAction> scheduledActions = new List<ScheduledAction>();
	private static List<Assignment> scheduledAssignments = new List<Assignment>();
	private static List<Assignment> assignments = new List<Assignment>();
	private static List<Assignment> listedCalls = new List<Assignment>();

	/// <summary>
	/// True once the start-of-day actions are done and the clock runs.
	/// </summary>
	public bool DayRunning { get { return dayRunning; } }

	/// <summary>
	/// True while units are still on the road to a call or its reinforcement.
	/// </summary>
	public bool HasPendingCalls
	{
		get
		{
			foreach (Assignment assignment in CallsAndReinforcements())
			{
				if (IsOnTheRoad(assignment))
				{
					return true;
				}
			}
			return false;
		}
	}

	/// <summary>
	/// Queues an action for the start of the day. Each action gets the callback that starts the
	/// next one; the clock starts after the last. Added once the day runs, it runs at once.
	/// </summary>
	public void DoActionWhenStartingDay(Action<Action> action)
	{
		if (startingActionsDone)
		{
			action(() => { });
			return;
		}
		startingActions.Enqueue(action);
	}

	/// <summary>
	/// Runs the action once, on the first update at or after the given game hour of the shift.
	/// </summary>
	public void ScheduleAction(float time, Action action)
	{
		scheduledActions.Add(new ScheduledAction { Time = time, Action = action });
	}

	/// <summary>
	/// Holds the call until its game hour, then puts it on the call list and the map. A call
	/// whose hour comes after the shift never arrives.
	/// </summary>
	public void ScheduleAssignment(Assignment assignment)
	{
		scheduledAssignments.Add(assignment);
	}

	public void AddAssignmentInstanly(Assignment assignment)
	{
		assignments.Add(assignment);
		listedCalls.Add(assignment);
		CallList.AddNewItem(assignment);
	}

	public void AddArrest(InvestigationArrest arrest)
	{
		AddAssignmentInstanly(arrest);
	}

	/// <summary>
	/// Opens the case of a gang member; the caller shows its dispatch window.
	/// </summary>
	public Investigation AddGangInvestigation(string id)
	{
		Investigation investigation = new Investigation();
		investigation.Initialize(InvestigationDatabase.Instance[id]);
		assignments.Add(investigation);
		return investigation;
	}

	private void Awake()
	{
		// An inert instance made before the map's own one would keep the clock going twice.
		if (instance != null && instance != this && instance.inert)
		{
			Destroy(instance.gameObject);
		}
		instance = this;
	}

	/// <summary>
	/// Actions queued by other objects' Start are taken too: the queue starts a frame later. A map
	/// loaded while the day runs goes on with it: the calls still waiting come back on the list, and the routes of those on
	/// the road on the map.
	/// </summary>
	private IEnumerator Start()
	{
		if (inert)
		{
			yield break;
		}

		if (GameManager.DayStarted)
		{
			listedCalls.FindAll(call => !call.OfficersSent && !call.TimedOut).ForEach(CallList.AddNewItem);
		}
		else
		{
			scheduledActions.Clear();
			scheduledAssignments.Clear();
			assignments.Clear();
			listedCalls.Clear();
			GameManager.StartTheDay();
			AddTodaysAssignments();
		}

		yield return null;
		// A map loaded while officers are on the road draws their routes again, on the routes' graph built by now.
		List<Assignment> calls = new List<Assignment>(CallsAndReinforcements()) { GameManager.State.SpecialEvents.Riot };
		calls.FindAll(call => call != null && IsOnTheRoad(call)).ForEach(call => call.RestoreRoute());
		DoNextStartingAction();
	}

	private void AddTodaysAssignments()
	{
		GameState state = GameManager.State;
		float startingHour = state.TimeOfDay.Hour;

		foreach (CrimeData data in CrimeDatabase.Instance.GetItemsForDay(state.Day, startingHour))
		{
			Crime crime = new Crime();
			crime.Initialize(data);
			ScheduleAssignment(crime);
		}
		foreach (InvestigationData data in InvestigationDatabase.Instance.GetItemsForDay(state.Day, startingHour))
		{
			Investigation investigation = new Investigation();
			investigation.Initialize(data);
			ScheduleAssignment(investigation);
		}
		foreach (SideQuestData data in SideQuestDatabase.Instance.GetItemsForDay(state.Day, startingHour))
		{
			ScheduleAssignment(new SideQuest(data));
		}
		foreach (MafiaWarsData data in MafiaWarsDatabase.Instance.GetItemsForDay(state.Day))
		{
			ScheduleAssignment(new MafiaWarsAssignment(data));
		}
		foreach (SendCopAssignmentData data in SendCopAssignmentDatabase.Instance.GetItemsForDay(state.Day))
		{
			ScheduleAssignment(new SendCopAssignment(data));
		}
	}

	private void DoNextStartingAction()
	{
		if (startingActions.Count == 0)
		{
			startingActionsDone = true;
			dayRunning = true;
			return;
		}
		startingActions.Dequeue()(DoNextStartingAction);
	}

	private void Update()
	{
		if (!GameManager.GameInitialized || !GameManager.DayStarted || GameManager.IsPaused || !(dayRunning || inert))
		{
			return;
		}

		// The same delta the route planners use.
		float deltaTime = Time.deltaTime * GameManager.TimeScale;
		GameManager.State.Update(deltaTime);
		if (inert)
		{
			return;
		}

		float hoursPassed = GameManager.State.HoursPassed;
		for (int i = 0; i < scheduledActions.Count; i++)
		{
			if (hoursPassed >= scheduledActions[i].Time)
			{
				// Removed first, so an action that schedules another does not upset the loop.
				Action action = scheduledActions[i].Action;
				scheduledActions.RemoveAt(i--);
				action();
			}
		}

		for (int i = 0; i < scheduledAssignments.Count; i++)
		{
			Assignment assignment = scheduledAssignments[i];
			if (hoursPassed >= assignment.Time && !GameManager.State.ShiftFinished)
			{
				scheduledAssignments.RemoveAt(i--);
				AddScheduledAssignment(assignment);
			}
		}

		for (int i = 0; i < assignments.Count; i++)
		{
			assignments[i].Update(deltaTime);
		}
	}

	/// <summary>
	/// A lend-cops request has no place on the map: it comes as a message opening its window, and
	/// only while its sender still asks.
	/// </summary>
	private void AddScheduledAssignment(Assignment assignment)
	{
		SendCopAssignment request = assignment as SendCopAssignment;
		if (request == null)
		{
			AddAssignmentInstanly(assignment);
			return;
		}
		if (!request.IsValid)
		{
			return;
		}
		assignments.Add(request);
		MessageList.Instance.AddNewMessage(request.Title, request.Description,
			() => DispatchWindowSingletone<SendCopDispatchWindow>.Instance.Show(request));
	}

	/// <summary>
	/// The day's calls, each followed by its crime's reinforcement when it has one.
	/// </summary>
	private static IEnumerable<Assignment> CallsAndReinforcements()
	{
		foreach (Assignment assignment in assignments)
		{
			yield return assignment;
			Crime crime = assignment as Crime;
			if (crime != null && crime.Reinforcement != null)
			{
				yield return crime.Reinforcement;
			}
		}
	}

	private static bool IsOnTheRoad(Assignment assignment)
	{
		return assignment.OfficersSent && !assignment.OfficersArrived;
	}

	private void OnDestroy()
	{
		if (instance == this)
		{
			instance = null;
		}
	}
}
