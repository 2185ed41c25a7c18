/*
 * Holds the saved state of the Atticus storyline and advances it each day. InitializeNewDay
 * settles overnight effects: factory income after Atticus's defeat, and cops returning from
 * parties. StartTheDay offers the hardcoded trigger mission, schedules regular missions while
 * Atticus is available, warns on the sweet war day, and posts a message to collect factory income.
 * The service methods spend Jack's money. WinSweetWar and Defeat set the war flags and refresh the
 * backlog entry that the warning message created.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;

[System.Serializable]
public class Atticus
{
	/// <summary>
	/// Backlog id returned by the sweet war warning window; UpdateBacklog writes the war's progress
	/// to that entry.
	/// </summary>
	private int sweetWarMessageBacklogId;

	public Atticus()
	{
		CopsSentToPartyIds = new List<string>();
		FiredEmployees = new List<Employee>();
	}

	public bool IsAvailable { get; set; }
	public bool RefusedQuest { get; set; }
	public bool SweetWarsDone { get; set; }
	public bool IsDefeated { get; set; }

	public int SweetFactoryIncome { get; set; }

	public List<string> CopsSentToPartyIds { get; set; }
	
	/// <summary>
	/// XmlSerializer skips this list, so a deserialized instance keeps the empty list its
	/// constructor creates.
	/// </summary>
	[XmlIgnore]
	public List<Employee> FiredEmployees { get; private set; }
	
	public int SecretAccountAmount { get; set; }

	public void InitializeNewDay()
	{
		// Income accrues only after the war ends with Atticus defeated, and it keeps adding up
		// until the StartTheDay message is opened.
		if (SweetWarsDone && IsDefeated)
		{
			int income = Random.Range(GameParametersDatabase.Instance.SweetFactoryIncomeMin, GameParametersDatabase.Instance.SweetFactoryIncomeMax);
			// Integer division truncates to whole hundreds: a roll of 1287 becomes 1200.
			income = (income / 100) * 100;

			SweetFactoryIncome += income;
		}

		// Finish the party
		for (int i = CopsSentToPartyIds.Count - 1; i >= 0; i--)
		{
			// The loop runs backwards so that RemoveAt does not shift entries that are still to be
			// visited.
			Employee c = GameManager.State.Employees[CopsSentToPartyIds[i]];
			if ((c == null) || c.IsDead || c.IsFired)
			{
				CopsSentToPartyIds.RemoveAt(i);
				continue;
			}
			
			// SendToParty sets BarbecueDay to the day after sending. A cop sent on day 5 gets
			// BarbecueDay 6 and is released here when Day reads 7, with energy set to 5 and the
			// team loyalty bonus added.
			if (c.BarbecueDay == GameManager.State.Day - 1)
			{
				c.Energy = 5;
				GameManager.State.Employees.TeamLoyalty += GameParametersDatabase.Instance.BarbecueTLBonus;
				CopsSentToPartyIds.RemoveAt(i);
			}
		}
	}

	public void StartTheDay()
	{
		if (GameManager.State.Day < GameParametersDatabase.Instance.AtticusTriggerStartDay || RefusedQuest)
			return;

		// Before the trigger mission succeeds, each day inside the trigger window adds it again.
		// After AtticusTriggerEndDay the quest counts as refused, and every later call returns at
		// the first check.
		if (!IsAvailable && !IsDefeated && !RefusedQuest)
		{
			if (GameManager.State.Day > GameParametersDatabase.Instance.AtticusTriggerEndDay)
			{
				RefusedQuest = true;
			}
			else
			{
				// do the first hardcoded one
				AtticusMission triggerMission = new AtticusMission(AtticusDatabase.Instance.Items[0], true);
				DayManager.Instance.AddAssignmentInstanly(triggerMission);

				// preload window
				DispatchWindowSingletone<AtticusMissionDispatchWindow>.PreloadWindow();
			}
			// Returning here keeps regular missions and income messages out of days before Atticus
			// is available or defeated.
			return;
		}

		if (IsAvailable)
		{
			// Missions come from the database for the current day and hour. The dispatch window is
			// preloaded only when at least one mission was scheduled.
			List<AtticusData> missions = AtticusDatabase.Instance.GetItemsForDay(GameManager.State.Day, GameManager.State.TimeOfDay.Hour);
			foreach (AtticusData data in missions)
			{
				AtticusMission mission = new AtticusMission(data, false);
				DayManager.Instance.ScheduleAssignment(mission);
			}
			if (missions.Count > 0)
				DispatchWindowSingletone<AtticusMissionDispatchWindow>.PreloadWindow();
		}

		if (IsAvailable && !SweetWarsDone)
		{
			SideQuestData warData = SideQuestDatabase.Instance[GameParametersDatabase.Instance.SweetWarQuestId];
			// On the war quest's day the warning is shown at day start. With neither war flag set
			// yet, UpdateBacklog marks the new entry InProgress.
			if (GameManager.State.Day == warData.Day)
			{
				DayManager.Instance.DoActionWhenStartingDay(callback =>
				{
					string title = TextDatabase.GetLocalizedText("SweetWarWarningMessageTitle");
					string message = TextDatabase.GetLocalizedText("SweetWarWarningMessageMessage");
					string from = TextDatabase.GetLocalizedText("AtticusBoss");
					sweetWarMessageBacklogId = BaseWindowSingleton<GenericMessageWindow>.Instance.Show(title,
						from, message, "Messages/SweetWar/AtticusWarning", null, true, callback);
					UpdateBacklog();
				});
			}
		}

		if (SweetFactoryIncome > 0)
		{
			string title = TextDatabase.GetLocalizedText("SweetFactoryIncomeTitle");
			string from = TextDatabase.GetLocalizedText(GameParametersDatabase.Instance.SweetWarQuestId + "_NAME");
			string message = TextDatabase.GetLocalizedText("SweetFactoryIncomeMessage");
			MessageList.Instance.AddNewMessage(title, from, () =>
			{
				// The amount is read and zeroed when the message is opened, not when it is posted.
				int income = SweetFactoryIncome;
				GameManager.State.Jack.Earn(income);
				SweetFactoryIncome = 0;
				BaseWindowSingleton<MoneyRecievedWindow>.Instance.Show(title, from, message, "Messages/IllegalMoney", income, "Sounds/Illegal Money", null);
			});
		}
	}

	public void WinSweetWar()
	{
		SweetWarsDone = true;
		UpdateBacklog();
	}

	public void Defeat()
	{
		// Clears the service state and sets both flags, so UpdateBacklog reports Fail and pending
		// regular missions time out through AtticusMission.TimedOut.
		IsAvailable = false;
		IsDefeated = true;
		SweetWarsDone = true;
		SecretAccountAmount = 0;
		CopsSentToPartyIds.Clear();
		FiredEmployees.Clear();
		UpdateBacklog();
	}

	public bool CanBuyService(AtticusServices service)
	{
		return GameManager.State.Jack.Money >= service.GetPrice();
	}

	public void SendToParty(List<Employee> cops)
	{
		// A single BigParty price covers the whole list of cops.
		GameManager.State.Jack.Spend(AtticusServices.BigParty.GetPrice());
		foreach (Employee e in cops)
		{
			e.BarbecueDay = GameManager.State.Day + 1;
			CopsSentToPartyIds.Add(e.Id);
		}
	}

	public void FireSafely(Employee employee)
	{
		GameManager.State.Jack.Spend(AtticusServices.SafeFiring.GetPrice());
		employee.IsGoingToResign = true;
		FiredEmployees.Add(employee);
	}

	public void BuyOfficerSlot()
	{
		GameManager.State.Jack.Spend(AtticusServices.OfficerSlot.GetPrice());
		GameManager.State.Employees.CopSlots++;
	}

	public void BuyDetectiveSlot()
	{
		GameManager.State.Jack.Spend(AtticusServices.DetectiveSlot.GetPrice());
		GameManager.State.Employees.DetectivesSlots++;
	}

	public bool DepositMoneyToSecretAccount(int maxAmount)
	{
		Jack j = GameManager.State.Jack;
		// Moves no more than Jack holds: maxAmount 500 with 300 money moves 300 and returns true,
		// and with no money it moves 0 and returns false.
		int amount = Mathf.Min(maxAmount, j.Money);

		j.Money -= amount;
		SecretAccountAmount += amount;
		return amount > 0;
	}

	public bool WithdrawMonryFromSecretAccount(int maxAmount)
	{
		// Mirrors the deposit, capped by the account balance instead of Jack's money.
		int amount = Mathf.Min(maxAmount, SecretAccountAmount);

		SecretAccountAmount -= amount;
		GameManager.State.Jack.Money += amount;
		return amount > 0;
	}

	private void UpdateBacklog()
	{
		// IsDefeated is tested first because Defeat also sets SweetWarsDone; in the other order a
		// defeat would read as Success.
		if (IsDefeated)
			GameManager.State.Backlog.SetMessageProgress(sweetWarMessageBacklogId, BacklogItemProgress.Fail);
		else if(SweetWarsDone)
			GameManager.State.Backlog.SetMessageProgress(sweetWarMessageBacklogId, BacklogItemProgress.Success);
		else GameManager.State.Backlog.SetMessageProgress(sweetWarMessageBacklogId, BacklogItemProgress.InProgress);
	}
}
