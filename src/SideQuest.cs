/*
 * A timed side quest whose effects are applied when officers arrive. OnOfficersArrived sends
 * data.NumLeave randomly chosen cops away and applies the data's drunk, energy and professionalism
 * effects to the rest. It then runs id-specific outcomes, pays Money and posts a report, or for
 * the sweet war quest defeats Atticus instead. Per-cop effects go through GetChangeObject into
 * Changes, one EmployeeChange per employee id. Changes, the employee lists and reportCops feed the
 * report window and ResultText. If no officers arrive in time on the sweet war quest, Atticus wins
 * it.
 */
using System;
using System.Collections.Generic;
using SVGImporter;
using UnityEngine;

public class SideQuest : TimedAssignment
{
	private SideQuestData data;
	/// <summary>
	/// Deferred effect set by some outcomes; it runs when the report window calls ResultsShown.
	/// </summary>
	private Action resultAction;

	/// <summary>
	/// Cops whose surnames fill the placeholders in ResultText.
	/// </summary>
	private List<Employee> reportCops = new List<Employee>();

	/// <summary>
	/// Before-and-after record of one cop's changes for the report; effects applied through it
	/// change the Employee at once.
	/// </summary>
	public class EmployeeChange
	{
		public Employee Cop;

		public int OriginalEnergy;
		public int NewEnergy;

		public int OriginalP;
		public int PChange;

		public bool GotDrunk;
		public bool Promoted;
		public bool SentToAcademy;

		public EmployeeChange(Employee cop)
		{
			Cop = cop;
			OriginalEnergy = NewEnergy = cop.Energy;
			OriginalP = cop.Professionalism;
		}

		public void ApplyDrunk()
		{
			if (Cop.IsDrunk)
				return;
			Cop.GetDrunkOnSideQuest();
			GotDrunk = true;
		}

		public void ApplyEnergyChange(int change)
		{
			Cop.Energy += change;
			NewEnergy = Cop.Energy;
		}

		public void ApplyProfessionalityChange(int change)
		{
			// Clamps a drop so professionalism stops at the minimum: with minimum 10 and current
			// 40, a change of -50 becomes -30. PChange is overwritten here, while Promote adds to
			// it.
			change = Mathf.Clamp(change, GameParametersDatabase.Instance.MinProfessionalism - Cop.Professionalism, int.MaxValue);
			PChange = change;
			Cop.Professionalism += change;
		}

		public void Promote()
		{
			// Below three badges, the promotion's own professionalism change is measured and added
			// to PChange; at three badges a fixed bonus is given instead.
			if (Cop.Badges < 3)
			{
				int pBefore = Cop.Professionalism;
				Cop.Promote();
				PChange += Cop.Professionalism - pBefore;
				Promoted = true;
			}
			else
			{
				Cop.Professionalism += GameParametersDatabase.Instance.PromotionProfessionalismBonusIf3Badges;
				PChange += GameParametersDatabase.Instance.PromotionProfessionalismBonusIf3Badges;
			}
		}

		public void SendToAcademy()
		{
			if (Cop.IsGoingToAcademy)
				return;
			GameManager.State.Deputy.SendToAcademy(Cop, true, 0);
			SentToAcademy = true;
		}
	}

	public Dictionary<string, EmployeeChange> Changes { get; private set; }
	public List<Employee> LeavingEmployees { get; private set; }
	public List<Employee> NoComebackEmployees { get; private set; }
	public List<Employee> DeadEmployees { get; private set; }

	public SideQuest(SideQuestData data)
	{
		this.data = data;

		Id = data.Id;
		Location = new Location(LocationDatabase.Instance[data.LocationId]);
		RemainingTime = data.Duration;
		Time = GameUtilities.DataTimeToGameTime(data.Time);

		Changes = new Dictionary<string, EmployeeChange>();
		LeavingEmployees = new List<Employee>();
		NoComebackEmployees = new List<Employee>();
		DeadEmployees = new List<Employee>();
	}

	public string Name
	{
		get
		{
			return TextDatabase.GetLocalizedText(data.Id + "_NAME");
		}
	}

	public override string Title
	{
		get { return Name + ": " + Location.Name; }
	}

	public override string Description
	{
		get { return TextDatabase.GetLocalizedText(data.Id + "_TEXT"); }
	}

	public override SVGAsset VectorImage
	{
		get { return SideQuestDatabase.GetMainImage(data.Id); }
	}

	public Sprite Portrait
	{
		get
		{
			return SideQuestDatabase.GetPortrait(data.Id);
		}
	}

	public int NumCops
	{
		get
		{
			return data.NumCops;
		}
	}

	public int Money
	{
		get
		{
			return data.Money;
		}
	}

	public string ResultText
	{
		get
		{
			string result = TextDatabase.GetLocalizedText(data.Id + "_RESULT");

			// The female text is used when the first report cop is female and that variant is not
			// empty. One report cop fills <RandomSurname> and two fill the numbered placeholders;
			// other counts leave the text unreplaced.
			if (reportCops.Count > 0)
			{
				if (reportCops[0].Gender == GenderTypes.Female)
				{
					string femaleResult = TextDatabase.GetLocalizedText(data.Id + "_RESULT_FEMALE");
					if (!string.IsNullOrEmpty(femaleResult))
						result = femaleResult;
				}
				if (reportCops.Count == 1)
				{
					result = result.Replace("<RandomSurname>", "<b>" + reportCops[0].Surname + "</b>");
				}
				else if (reportCops.Count == 2)
				{
					result = result.Replace("<RandomSurname1>", "<b>" + reportCops[0].Surname + "</b>");
					result = result.Replace("<RandomSurname2>", "<b>" + reportCops[1].Surname + "</b>");
				}
			}

			// For this quest the whole text is replaced by its special variant whenever any report
			// cop exists.
			if (Id == "SIDE0029" && reportCops.Count > 0)
			{
				result = TextDatabase.GetLocalizedText(data.Id + "_SPECIAL");
				if (reportCops[0].Gender == GenderTypes.Female)
				{
					string femaleResult = TextDatabase.GetLocalizedText(data.Id + "_SPECIAL_FEMALE");
					if (!string.IsNullOrEmpty(femaleResult))
						result = femaleResult;
				}
				result = result.Replace("<RandomAsianCop>", "<b>" + reportCops[0].Surname + "</b>");
			}

			return result;
		}
	}

	public string MoneyMessage
	{
		get
		{
			string message = TextDatabase.GetLocalizedText(Id + "_MONEY");
			// Falls back to the shared message when the quest has no money text of its own.
			if (string.IsNullOrEmpty(message))
				message = TextDatabase.GetLocalizedText("SideQuestMoneyMessage");
			return message;
		}
	}

	public override Color Color { get { return GameParametersDatabase.Instance.SideQuestColor; } }
	public override Color TextColor { get { return Color.white; } }

	public override bool CanDieOnTheRoad
	{
		get { return false; }
	}

	public override void SendOfficers(List<Resource> resources)
	{
		base.SendOfficers(resources);
		GameManager.State.LabourUnion.ReportIllegalActivity();
	}

	public void ResultsShown()
	{
		if (resultAction != null)
			resultAction();
	}

	protected override void OnOfficersArrived()
	{
		int numToLeave = data.NumLeave;
		List<Employee> emps = GetSortedEmployeeList(true);
		// Leavers are drawn at random and removed from emps, so later effects touch only those who
		// stay; NumLeave 3 with 2 cops sends both away.
		while (emps.Count > 0 && numToLeave > 0)
		{
			Employee em = emps[UnityEngine.Random.Range(0, emps.Count)];
			emps.Remove(em);
			LeavingEmployees.Add(em);
			reportCops.Add(em);
			GameManager.State.Employees.LeaveForce(em);
			numToLeave--;
		}

		// Drunk is skipped for cops already drunk. A zero energy or professionalism value means no
		// change and no entry in Changes.
		for (int i = 0; i < emps.Count; i++)
		{
			Employee em = emps[i];
			if (data.Drunk && !em.IsDrunk)
				AddDrunk(em);
			if (data.Energy != 0)
				AddEnergy(em, data.Energy);
			if (data.Professionalism != 0)
				AddProfessionalism(em, data.Professionalism);
		}

		if (data.Id == "SIDE0015")
		{
			Employee lucky = emps.GetRandomItem();
			lucky.Alcoholism *= 2;
			lucky.Stay();
			reportCops.Add(lucky);
		}

		if (data.Id == "SIDE0017")
		{
			Employee infected = emps.GetRandomItem();
			infected.Kill();
			reportCops.Add(infected);
			DeadEmployees.Add(infected);
			foreach (Employee emp in emps)
			{
				if (emp == infected)
					continue;
				// Takes about two thirds, cut to a multiple of 5: professionalism 100 gives 66.6,
				// which rounds to 67 and is cut to 65, so the change is -65 before the minimum
				// clamp.
				int professionalismLoss = -(Mathf.RoundToInt(emp.Professionalism * 0.666f) / 5) * 5;
				AddProfessionalism(emp, professionalismLoss);
			}
		}

		if (data.Id == "SIDE0020")
		{
			Employee delinquent = emps.GetRandomItem();
			delinquent.Kill();
			reportCops.Add(delinquent);
			DeadEmployees.Add(delinquent);
			foreach (Employee emp in emps)
			{
				if (emp == delinquent)
					continue;
				// Every other cop gets Stay and is listed in NoComebackEmployees.
				emp.Stay();
				NoComebackEmployees.Add(emp);
			}
		}

		if (data.Id == "SIDE0022")
		{
			List<Employee> cops = emps.GetRandomItems(2);
			GameManager.State.CityHall.AddSideQuest22Mission(cops);
		}

		if (data.Id == "SIDE0023")
		{
			List<Employee> femaleCops = emps.FindAll(c => c.Gender == GenderTypes.Female);
			if (femaleCops.Count > 0)
			{
				// Sorted by professionalism, highest first. That cop leaves only when the results
				// are shown, through resultAction.
				femaleCops.Sort((c1, c2) => c2.Professionalism - c1.Professionalism);
				Employee quittinCop = femaleCops[0];
				resultAction = () =>
				{
					GameManager.State.Employees.LeaveForce(quittinCop);
					string quittingStr = TextDatabase.GetLocalizedText(Id + "_SPECIAL");
					string[] tokens = new string[] { quittinCop.Id };
					BaseWindowSingleton<GenericMessageWindow>.Instance.Show(Title,
						quittinCop.FullName, quittingStr, tokens, "Messages/SideQuest23Quit");
				};
			}
		}

		if(data.Id == "SIDE0028")
		{
			GameManager.State.CityHall.OnSideQuest28Done();
		}

		if (data.Id == "SIDE0029")
		{
			List<Employee> asians = emps.FindAll(c => c.Race == RaceGroups.Asian);
			if (asians.Count > 0)
			{
				foreach (Employee emp in asians)
				{
					AddProfessionalism(emp, 600);
					// Subtracting the current energy leaves the cop with zero energy.
					AddEnergy(emp, -emp.Energy);
					reportCops.Add(emp);
				}
			}
		}

		if (data.Id == "SIDE0030")
		{
			List<Employee> cops = emps.Randomize();
			// After shuffling, the first two cops are promoted, and the next two are sent to the
			// academy and reported.
			for (int i = 0; i < 4; i++)
			{
				Employee em = cops[i];
				if (i < 2)
					PromoteCop(em);
				else
				{
					SendToAcademy(em);
					reportCops.Add(em);
				}
			}
		}

		// Money is paid before the sweet war check, so the war quest pays too; that quest gets the
		// war messages in place of the report.
		GameManager.State.Jack.Earn(Money);
		if (!CheckForSweetWar())
		{
			MessageList.Instance.AddNewMessage(Name, TextDatabase.GetLocalizedText("SideQuestReportMessage"), () =>
			{
				BaseWindowSingleton<SideQuestReportWindow>.Instance.Show(this);
			});
		}

		foreach (Employee emp in LeavingEmployees)
		{
			emp.Stay();
		}

		// Cops with no recorded change that are not leaving are listed as not coming back.
		if (data.DontComeBack)
		{
			foreach (Employee c in emps)
			{
				c.Stay();
				if (!Changes.ContainsKey(c.Id) && !LeavingEmployees.Contains(c))
					NoComebackEmployees.Add(c);
			}
		}

		FinishCall(true, false);
	}

	protected override void FailBecauseNoCopsArrived()
	{
		base.FailBecauseNoCopsArrived();
		// Missing the sweet war quest hands Atticus the win.
		if (Id == GameParametersDatabase.Instance.SweetWarQuestId)
		{
			GameManager.State.Atticus.WinSweetWar();
		}
	}

	private void AddDrunk(Employee cop)
	{
		GetChangeObject(cop).ApplyDrunk();
	}

	private void AddProfessionalism(Employee cop, int pChange)
	{
		GetChangeObject(cop).ApplyProfessionalityChange(pChange);
	}

	private void AddEnergy(Employee cop, int eChange)
	{
		GetChangeObject(cop).ApplyEnergyChange(eChange);
	}

	private void SendToAcademy(Employee cop)
	{
		GetChangeObject(cop).SendToAcademy();
	}

	private void PromoteCop(Employee cop)
	{
		GetChangeObject(cop).Promote();
	}

	private EmployeeChange GetChangeObject(Employee cop)
	{
		// Creates the record on first use, capturing the cop's values before any effect; later
		// effects reuse it.
		EmployeeChange change = null;
		if (!Changes.TryGetValue(cop.Id, out change))
			Changes[cop.Id] = change = new EmployeeChange(cop);
		return change;
	}

	private bool CheckForSweetWar()
	{
		if (Id != GameParametersDatabase.Instance.SweetWarQuestId)
			return false;

		// Defeat marks the backlog entry failed and the building is disabled. The lady's message
		// is added now, and the Atticus defeat message is scheduled at HoursPassed + 0.5.
		GameManager.State.Atticus.Defeat();
		ClickableBuildingSingleton<AtticusCorpBuildingOnTheMap>.Instance.Disable();
		{
			string title = TextDatabase.GetLocalizedText("SweetWarLadyMessageTitle");
			string from = Name;
			MessageList.Instance.AddNewMessage(from, title, () =>
			{
				string message = TextDatabase.GetLocalizedText("SweetWarLadyMessageText");
				BaseWindowSingleton<GenericMessageWindow>.Instance.Show(title,
					from, message, "Messages/SweetWar/CopsDefeatAtticus");
			});
		}

		{
			string title = TextDatabase.GetLocalizedText("SweetWarAtticusDefeatMessageTitle");
			string from = TextDatabase.GetLocalizedText("AtticusBoss");
			string message = TextDatabase.GetLocalizedText("SweetWarAtticusDefeatMessageText");
			MessageList.Instance.ScheduleNewMessage(from, title, () =>
			{
				BaseWindowSingleton<GenericMessageWindow>.Instance.Show(title,
					from, message, "Messages/SweetWar/AtticusDefeated");
			}, () => { }, GameManager.State.HoursPassed + 0.5f);
		}
		return true;
	}
}
