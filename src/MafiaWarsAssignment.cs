/*
 * A timed call for the mafia wars, built from a MafiaWarsData record whose NewMafia flag decides
 * which family it serves. Title, sender and color follow that flag, and the image and description
 * come from the data id. Sending officers also reports illegal activity to the labour union. When
 * officers arrive, the call finishes and the wars state is told which side the job helped; if none
 * arrive, nothing happens here.
 */
using UnityEngine;
using System.Collections.Generic;

public class MafiaWarsAssignment: TimedAssignment
{
	private MafiaWarsData data;

	public MafiaWarsAssignment(MafiaWarsData data)
	{
		this.data = data;
		// Only the start time goes through DataTimeToGameTime; RemainingTime takes Duration as it
		// stands.
		this.Time = GameUtilities.DataTimeToGameTime(data.Time);
		this.Location = new Location(LocationDatabase.Instance[data.LocationId]);
		this.RemainingTime = data.Duration;
	}

	public override string Title
	{
		get
		{
			// Both branches use the same text key and differ only in the family name inserted.
			if (data.NewMafia)
				return string.Format(TextDatabase.GetLocalizedText("MafiaSendCopAssignmentTitle"), GameManager.State.Mafia.NewMafiaFamilyName);

			return string.Format(TextDatabase.GetLocalizedText("MafiaSendCopAssignmentTitle"), GameManager.State.Mafia.OldMafiaFamilyName);
		}
	}

	public override Sprite Image
	{
		get { return MafiaWarsDatabase.GetMissionImage(data.Id); }
	}

	public override string Description
	{
		// The description key is the data id followed by "_MESSAGE".
		get { return TextDatabase.GetLocalizedText(data.Id + "_MESSAGE"); }
	}

	public int NumNeededCops
	{
		get { return data.NumCops; }
	}

	public override bool CanDieOnTheRoad
	{
		get { return false; }
	}

	public string Sender
	{
		get
		{
			if (data.NewMafia)
				return GameManager.State.Mafia.NewMafiaBossName;
			
			return GameManager.State.Mafia.OldMafiaBossName;
		}
	}

	public bool IsNewMafia
	{
		get { return data.NewMafia; }
	}

	public override Color Color
	{
		get { return data.NewMafia ? GameParametersDatabase.Instance.NewMafiaWarColor : GameParametersDatabase.Instance.OldMafiaWarColor; }
	}

	public override Color TextColor
	{
		get { return Color.white; }
	}

	public override void SendOfficers(List<Resource> resources)
	{
		base.SendOfficers(resources);

		GameManager.State.LabourUnion.ReportIllegalActivity();
	}

	/// <summary>
	/// Empty override: no outcome is recorded when no cops reach this call.
	/// </summary>
	protected override void FailBecauseNoCopsArrived()
	{
	}

	protected override void OnOfficersArrived()
	{
		FinishCall(true, false);

		// Reports which family the finished job served, after the call has been closed.
		GameManager.State.Mafia.Wars.OnAssignmentDone(data.NewMafia);
	}
}
