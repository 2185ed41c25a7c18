/*
 * Tracks one gang as an ordered chain of members built from GangDatabase, with Members[0] the
 * leader and the last member caught from the start. Member flags are saved, while each member's
 * link to the gang and its data is rebuilt by Initialize or OnDeserialization. Close ends the gang
 * and fails any running investigation against it. When the leader was caught, it also triggers
 * eliminations, a press conference and a newspaper story, and both branches of Close update city
 * hall assignments.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;

[Serializable]
public class Gang
{
	public Gang()
	{
		Members = new List<GangMember>();
	}

	public string Id { get; set; }

	public string Name => TextDatabase.GetLocalizedText(Id + "_NAME");

	[XmlIgnore]
	public Sprite Logo => GangDatabase.GetGangLogo(Id);

	public List<GangMember> Members { get; set; }

	public int NumInformers
	{
		get
		{
			// Counts caught members, including the last one, which starts caught; for example, a
			// four-member gang with its last two caught gives 2.
			var numInformers = 0;
			for (var i = 0; i < Members.Count; i++)
			{
				if (Members[i].IsCaught)
					numInformers++;
			}
			return numInformers;
		}
	}

	public int NumAllMembers
	{
		get
		{
			return Members.Count;
		}
	}
	
	/// <summary>
	/// The leader's reward; an empty member list throws here.
	/// </summary>
	public int Reward => Members[0].ArrestReward;

	public bool HasInterrogation => Members[Members.Count - 1].NeedsInterrogation;

	public bool IsBeingInvestigated { get; set; }
	/// <summary>
	/// Failed and eliminated differ only in whether the leader was caught when the gang closed.
	/// </summary>
	public bool IsFailed => IsClosed && !Members[0].IsCaught;
	public bool IsEliminated => IsClosed && Members[0].IsCaught;
	public bool IsClosed { get; set; }

	public void OnDeserialization()
	{
		//Gangs created before old versions doesn't save Gang field in each Member.
		//So we initialize them after deserialization.
		var data = GangDatabase.Instance[Id];
		// Saved members are re-linked first; if the data lists more members than the save, the
		// rest are appended with continuing 1-based indexes, so 3 saved against 5 in data adds
		// indexes 4 and 5.
		for (var i = 0; i < Members.Count; i++)
			Members[i].Initialize(this, data);
		for (var i = Members.Count; i < data.Members.Length; i++)
		{
			var member = new GangMember();
			member.Index = i + 1;
			member.Initialize(this, data);
			Members.Add(member);
		}
	}

	public void Initialize(string id)
	{
		Id = id;
		var data = GangDatabase.Instance[id];
		for (var i = 0; i < data.Members.Length; i++)
		{
			var gangMember = new GangMember();
			gangMember.Index = i + 1;
			gangMember.Initialize(this, data);
			Members.Add(gangMember);
		}
	}

	public GangMember GetInvestigationMember(string investigationId)
	{
		for (var i = 0; i < Members.Count; i++)
			if (Members[i].InvestigationId == investigationId)
				return Members[i];

		return null;
	}

	public void OnInvestigationSuccessful(Investigation investigation)
	{
		foreach (var member in Members)
		{
			if (member.InvestigationId == investigation.Id)
			{
				// Only the first member with a matching investigation id is marked.
				member.IsCaught = true;
				break;
			}
		}
	}

	public void OnInvestigationFailed(Investigation investigation)
	{
		//Fail
		IsClosed = true;

		GameManager.State.CityHall.UpdateAssignments(false);
	}

	public void Close()
	{
		// Returning early keeps the press conference and other effects from firing twice.
		if (IsClosed)
			return;

		IsClosed = true;

		var currentInvestigation = GameManager.State.Investigations.GetCurrentGangInvestigation(this);

		if (currentInvestigation != null)
			currentInvestigation.FailBecauseOfGangClosed();

		//If you close a gang by successful investigation
		if (IsEliminated)
		{
			// Which gang's elimination removes the mafia depends on IsNewMafia.
			if (Id == GangDatabase.Instance.VargasGangId && GameManager.State.Mafia.IsNewMafia)
				GameManager.State.Mafia.Eliminate();

			if (Id == GangDatabase.Instance.SandsGangId && GameManager.State.Mafia.IsNewMafia==false)
				GameManager.State.Mafia.Eliminate();

			if (Id == "GANG0004")
			    GameManager.State.Church.Eliminate();

			GameManager.State.PressConference.SchedulePressConference(Id);
			GameManager.State.Newspapers.OnGangEliminated(Id);

			GameManager.State.CityHall.UpdateAssignments(false);
		}
		else
		{
			GameManager.State.CityHall.UpdateAssignments(false);
		}
	}
}
