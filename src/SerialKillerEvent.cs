/*
 * Drives the serial-killer event day by day. InitializeNewDay prebuilds the first murder, and
 * StartTheDay adds it on the start day, later spawns new murders and refreshes their pins until
 * the deadline, then settles a bonus or fine. Update fires the day-1 forced message and the day-3
 * rat check. Detective XP is kept as parallel DetectiveIds/DetectiveXPs lists, while Employee
 * references (Detectives, ratCop) are rebuilt from Ids in OnDeserialization.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;

[Serializable]
public class SerialKillerEvent
{
	/// <summary>
	/// Live reference behind the RatCop Id, restored on load.
	/// </summary>
	private Employee ratCop;

	/// <summary>
	/// Built before it joins Murders, so its assets can preload ahead of the start day.
	/// </summary>
	private SerialKillerMurder firstMurder;

	/// <summary>
	/// Keeps the forced first message from opening a second window while one is showing.
	/// </summary>
	private bool showingFirstMessage;

	/// <summary>
	/// Reset each new day, so the rat check in Update runs at most once per day.
	/// </summary>
	private bool shownRatMessage;

	public SerialKillerEvent()
	{
		Murders = new List<SerialKillerMurder>();
		ExpertNames = new LocalizedTextCollection("SerialKillerWitnessName");
		ExpertMessages = new LocalizedTextCollection("SerialKillerWitnessText");
		DetectiveIds = new List<string>();
		DetectiveXPs = new List<int>();
		Detectives = new List<Employee>();
	}

	public bool StartedInvestigation { get; set; }

	public bool FinishedInvestigation { get; set; }

	public bool IsInvestigating { get { return StartedInvestigation && !FinishedInvestigation; } }

	public List<SerialKillerMurder> Murders { get; set; }

	public string RatCop { get; set; }

	public bool IsCollaboaratingWithFeds { get; set; }

	public bool SuspectFound { get; set; }

	public bool MustSendSwat { get; set; }

	public int NumCollectedFrames
	{
		get
		{
			int collectedFrames = 0;
			for (int i = 0; i < Murders.Count; i++)
			{
				// Each murder with frames found adds its three frames, matching the three frame
				// images loaded per murder.
				if (Murders[i].FramesFound) collectedFrames += 3;
			}
			return collectedFrames;
		}
	}

	/// <summary>
	/// 15 means five murders with three frames each.
	/// </summary>
	public bool CollectedAllFrames { get { return NumCollectedFrames == 15; } }

	public int NumSelectedFrames
	{
		get
		{
			int selectedFrames = 0;
			for (int i = 0; i < Murders.Count; i++)
			{
				// A SelectedFrameIndex of 0 means no frame is chosen, since frame indexes start at
				// 1.
				if (Murders[i].SelectedFrameIndex != 0) selectedFrames++;
			}
			return selectedFrames;
		}
	}

	public bool SelectedAllFrames { get { return NumSelectedFrames == 5; } }

	public bool SequenceStarted { get; set; }

	/// <summary>
	/// Equals 1 on the start day, so with a start day of 10, day 12 gives 3.
	/// </summary>
	public int EventDayIndex { get { return GameManager.State.Day - GameParametersDatabase.Instance.SerialKillerStartDay + 1; } }

	[XmlIgnore]
	public LocalizedTextCollection ExpertNames { get; private set; }

	[XmlIgnore]
	public LocalizedTextCollection ExpertMessages { get; private set; }

	public List<string> DetectiveIds { get; set; }

	public List<int> DetectiveXPs { get; set; }

	[XmlIgnore]
	public List<Employee> Detectives { get; private set; }

	public void InitializeNewDay()
	{
		if (FinishedInvestigation || GameManager.State.Day < GameParametersDatabase.Instance.SerialKillerStartDay)
		{
			return;
		}

		shownRatMessage = false;

		if (!StartedInvestigation)
		{
			// Creates the first murder early so its images begin loading before StartTheDay adds
			// it.
			CreateFiestMurder();
		}
	}

	public void StartTheDay()
	{
		if (FinishedInvestigation || GameManager.State.Day < GameParametersDatabase.Instance.SerialKillerStartDay)
		{
			return;
		}

		if (GameManager.State.Day <= GameParametersDatabase.Instance.SerialKillerDeadline)
		{
			if (!StartedInvestigation)
			{
				// Starts only on the exact start day; a later day reached without a start closes
				// the event.
				if (GameManager.State.Day == GameParametersDatabase.Instance.SerialKillerStartDay)
				{
					if (firstMurder == null)
					{
						CreateFiestMurder();
					}

					Murders.Add(firstMurder);

					StartedInvestigation = true;
				}
				else
				{
					FinishedInvestigation = true;
				}
			}
			else
			{
				// After the start, each day catches up on murders whose day has come.
				SpawnPinsOnMap();
			}

			if (EventDayIndex == 3)
			{
				GameManager.State.PressConference.SchedulePressConference(GameParametersDatabase.Instance.SerialKillerStartPressConference);
			}

			// Each murder resets its spawn flags and offers its pins again for the day.
			foreach (SerialKillerMurder m in Murders)
			{
				m.StartTheDay();
			}
		}
		else
		{
			// Past the deadline, a started investigation is settled with a bonus or fine;
			// otherwise it is just closed.
			if (StartedInvestigation)
			{
				FinishTheInvestigation();
			}
			else
			{
				FinishedInvestigation = true;
			}
		}
	}

	public void OnDeserialization()
	{
		// Nothing is rebuilt for an event that has not started or is already over.
		if (!StartedInvestigation || FinishedInvestigation)
		{
			return;
		}

		foreach (SerialKillerMurder m in Murders)
		{
			m.OnDeserialization();
		}

		if (!string.IsNullOrEmpty(RatCop))
		{
			ratCop = GameManager.State.Employees[RatCop];
		}

		// Ids whose employee lookup returns null are skipped.
		Detectives.Clear();
		foreach (string id in DetectiveIds)
		{
			Employee em = GameManager.State.Employees[id];
			if (em != null)
			{
				Detectives.Add(em);
			}
		}
	}

	public void SelectARatCop()
	{
		// Picks a random cop on the current shift who is neither dead nor fired.
		ratCop = GameManager.State.Employees.CurrentShiftCops.FindAll(e => !e.IsDead && !e.IsFired).GetRandomItem();

		if (ratCop != null)
		{
			RatCop = ratCop.Id;

			string title = TextDatabase.GetLocalizedText("SerialKillerDeputyMessageTitle");
			string from = TextDatabase.GetLocalizedText("Deputy");

			// The deputy's message arrives three game hours later and names the chosen cop.
			MessageList.Instance.ScheduleNewMessage(title, from,
				() =>
				{
					string message = string.Format(TextDatabase.GetLocalizedText("SerialKillerDeputyMessageText"), ratCop.Surname);

					BaseWindowSingleton<GenericMessageWindow>.Instance.Show(title, from, message, "SerialKiller/DeputyMessage", "Sounds/Phone Ring", true);
				},
				null,
				GameManager.State.HoursPassed + 3);
		}
	}

	public void Update(float deltaTime)
	{
		if (!StartedInvestigation || FinishedInvestigation)
		{
			return;
		}

		// On event day 1, after hour 5, the first-murder message is forced until its clue is
		// found.
		if (EventDayIndex == 1 && GameManager.State.HoursPassed > 5 && !firstMurder.ClueFound)
		{
			DoSerialKillerForcedMessage();
		}

		if (EventDayIndex == 3 && GameManager.State.ShiftFinished)
		{
			ForceCollaborationIfRatIsAlive();
		}
	}

	private void CreateFiestMurder()
	{
		SerialKillerData data = SerialKillerDatabase.Instance.GetItemForDay(GameManager.State.Day);
		// With no murder data for today, firstMurder is left unchanged.
		if (data == null) return;

		firstMurder = new SerialKillerMurder();
		firstMurder.Initialize(data);
		firstMurder.Number = 1;
		firstMurder.PreloadAssets();
	}

	private void DoSerialKillerForcedMessage()
	{
		// It waits for an unpaused game with no open window, retrying on each Update call.
		if (GameManager.IsPaused || WindowManager.AnyWindowOpen || showingFirstMessage)
		{
			return;
		}

		showingFirstMessage = true;

		BaseWindowSingleton<SerialKillerMessageWindow>.Instance.Show(firstMurder, () =>
		{
			showingFirstMessage = false;
			firstMurder.OnMessageRecieved();
		});
	}

	private void ForceCollaborationIfRatIsAlive()
	{
		if (shownRatMessage)
		{
			return;
		}

		// Marked before the check, so a dead rat cop still uses up the day's single check.
		shownRatMessage = true;

		if (EventDayIndex == 3 && !IsCollaboaratingWithFeds && ratCop != null && !ratCop.IsDead)
		{
			string from = TextDatabase.GetLocalizedText("CityHall");
			string title = TextDatabase.GetLocalizedText("SerialKillerCHRatTitle");

			MessageList.Instance.AddNewMessage(title, from,
				() =>
				{
					string message = TextDatabase.GetLocalizedText("SerialKillerCHRatMessage");

					BaseWindowSingleton<GenericMessageWindow>.Instance.Show(title, from, message, "Messages/SpecialEvents/MayorDisappointed", "Sounds/Phone Ring", true,
						() =>
						{
							// Closing City Hall's message switches the event to collaborating with
							// the feds.
							IsCollaboaratingWithFeds = true;
						});
				});
		}
	}

	public void ScheduleEndPressConference()
	{
		if (IsCollaboaratingWithFeds)
		{
			// While collaborating, the suspect counts as found only when all 15 frames were
			// collected.
			SuspectFound = CollectedAllFrames;
		}

		if (SuspectFound)
		{
			if (IsCollaboaratingWithFeds)
			{
				GameManager.State.PressConference.SchedulePressConference(GameParametersDatabase.Instance.SerialKillerSuccessPressConference2);
			}
			else
			{
				GameManager.State.PressConference.SchedulePressConference(GameParametersDatabase.Instance.SerialKillerSuccessPressConference);
			}
		}
		else
		{
			GameManager.State.PressConference.SchedulePressConference(GameParametersDatabase.Instance.SerialKillerFailPressConference);
		}
	}

	public void AddDetective(Employee detective)
	{
		// DetectiveIds and DetectiveXPs stay index-aligned, so an Id's position is also its XP
		// slot; a new detective starts at 0.
		int index = DetectiveIds.IndexOf(detective.Id);
		if (index < 0)
		{
			Detectives.Add(detective);
			DetectiveIds.Add(detective.Id);
			DetectiveXPs.Add(0);
			index = DetectiveIds.Count - 1;
		}

		// Repeat visits add up, so two visits give twice SerialKillerDetectiveXP.
		DetectiveXPs[index] += GameParametersDatabase.Instance.SerialKillerDetectiveXP;
	}

	private void SpawnPinsOnMap()
	{
		// Every day from the start day up to today is visited, so a murder of a day without a shift
		// is caught up; the Exists check stops duplicates.
		for (int d = GameParametersDatabase.Instance.SerialKillerStartDay; d <= GameManager.State.Day; d++)
		{
			SerialKillerData murderData = SerialKillerDatabase.Instance.GetItemForDay(d);

			if (murderData == null || Murders.Exists(m => m.Id == murderData.Id))
			{
				continue;
			}

			SerialKillerMurder m = new SerialKillerMurder();
			m.Initialize(murderData);
			m.PreloadAssets();
			Murders.Add(m);
			// Numbered by its position after the add, so the third murder gets Number 3.
			m.Number = Murders.Count;
		}
	}

	private void FinishTheInvestigation()
	{
		// Collaboration halves the result, giving a multiplier of 0.5 instead of 1 for either
		// bonus or fine.
		if (IsCollaboaratingWithFeds)
		{
			if (SuspectFound)
			{
				GiveBonus(0.5f);
			}
			else
			{
				GiveFines(0.5f);
			}
		}
		else
		{
			if (SuspectFound)
			{
				GiveBonus(1);
			}
			else
			{
				GiveFines(1);
			}
		}

		FinishedInvestigation = true;
	}

	private void GiveBonus(float multiplier)
	{
		string sender = TextDatabase.GetLocalizedText("CityHall");
		string title = TextDatabase.GetLocalizedText("SerialKillerSuccessTitle");
		string messsage = TextDatabase.GetLocalizedText("SerialKillerSuccessMessage");
		// For example, a bonus of 1000 with 0.5 gives 500.
		int money = Mathf.RoundToInt(GameParametersDatabase.Instance.SerialKillerSuccessBonus * multiplier);

		// The money is added at once, and only the notice window waits for the next day's start.
		GameManager.State.Jack.Money += money;

		DayManager.Instance.DoActionWhenStartingDay((callback) =>
		{
			BaseWindowSingleton<MoneyRecievedWindow>.Instance.Show(title, sender, messsage, "Messages/LegalMoney", money, "Sounds/Salary", callback);
		});
	}

	private void GiveFines(float multiplier)
	{
		string sender = TextDatabase.GetLocalizedText("CityHall");
		int salaryPenalty = Mathf.RoundToInt(GameParametersDatabase.Instance.SerialKillerSalaryPenaltyPercent * multiplier);
		int moneyPenalty = Mathf.RoundToInt(GameParametersDatabase.Instance.SerialKillerFailMoneyPenalty * multiplier);
		string title = TextDatabase.GetLocalizedText("SerialKillerFailureTitle");
		// The absolute value is shown, so a negative percent reads as a positive cut.
		string messsage = string.Format(TextDatabase.GetLocalizedText("SerialKillerFailureMessage"), Mathf.Abs(salaryPenalty));
		// Staff are reduced at once, and the fired Ids are passed to the window for display.
		List<Employee> fired = GameManager.State.Employees.ReduceStaff();

		List<string> ids = new List<string>();
		foreach (Employee official in fired)
		{
			ids.Add(official.Id);
		}

		DayManager.Instance.DoActionWhenStartingDay((callback) =>
		{
			BaseWindowSingleton<GenericMessageWindow>.Instance.Show(title, sender, messsage, ids, "Messages/SpecialEvents/MayorDisappointed", "Sounds/Phone Ring", true,
				() =>
				{
					// The salary changes by the given percent of itself, so -10 on 2000 adds -200;
					// both penalties apply only when the window closes.
					GameManager.State.Jack.Salary += Mathf.RoundToInt(salaryPenalty / 100f * GameManager.State.Jack.Salary);
					GameManager.State.Jack.Money += moneyPenalty;
					callback();
				});
		});
	}
}
