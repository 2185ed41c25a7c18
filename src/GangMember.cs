/*
 * One member of a gang chain, placed by a 1-based Index into the gang's data. Only its flags are
 * saved; names, rewards and states come from the data and from neighbouring members. Initialize
 * must run before most properties can be read.
 */
using System;
using System.Xml.Serialization;
using UnityEngine;

[Serializable]
public class GangMember
{
	private GangData data;

	public GangMember()
	{
	}

	public int Index { get; set; }

	public bool IsCaught { get; set; }

	public bool IsInterrogated { get; set; }

	public bool InterrogationFailed { get; set; }

	[XmlIgnore]
	public Sprite Portrait => GangDatabase.GetGangMemberPortrait(Gang.Id, Index);

	public string Name => TextDatabase.GetLocalizedText(Gang.Id + "_MEMBER" + Index);

	/// <summary>
	/// Index is 1-based, so Index - 1 selects this member's data row.
	/// </summary>
	public string InvestigationId => data.Members[Index-1].InvestigationId;

	public bool IsUnderInvestigation
	{
		get
		{
			var investigation = GameManager.State.Investigations[InvestigationId];
			return investigation != null && investigation.CaseIsClosed == false;
		}
	}

	public int ArrestReward => data.Members[Index - 1].Reward;

	public bool IsLeader => Index == 1;

	public bool IsLast => Gang != null && Index == data.Members.Length;

	public bool IsKnown
	{
		get
		{
			if (Gang != null)
			{
				// Gang.Members[Index] is the next member in the zero-based list; for example, in a
				// four-member gang, member 2 becomes known once member 3 is caught, unless member
				// 3 still needs interrogation.
				if (!IsLast && Gang.Members[Index].NeedsInterrogation)
				{
					return false;
				}

				return IsLast || IsLeader || IsCaught || Gang.Members[Index].IsCaught;
			}

			return false;
		}
	}

	public bool NeedsInterrogation => IsLast && data.HasInterrogation && IsInterrogated==false;

	public bool CanBeInvestigated => !IsLast && IsKnown && !NeedsInterrogation && Gang.Members[Index].IsCaught;

	/// <summary>
	/// Members[Index - 2] is the previous member, closer to the leader; the leader qualifies
	/// whenever caught.
	/// </summary>
	public bool CanBeArrestedForReward => Gang != null && IsCaught && (IsLeader || !Gang.Members[Index - 2].IsCaught);

	[XmlIgnore]
	public Gang Gang { get; private set; }

	[XmlIgnore]
	public bool DetectivesAreOnTheWay { get; set; }

	public void Initialize(Gang gang, GangData data)
	{
		Gang = gang;
		this.data = data;
		// The last member starts caught, giving the chain its first known link.
		if (IsLast)
			IsCaught = true;
	}
}
