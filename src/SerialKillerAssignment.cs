/*
 * Assignment for a serial-killer murder, with its colour, title, text and image looked up from
 * databases by the murder's Id. When officers arrive, the first arrival of the whole event kills
 * one random detective and records a survivor. It then sets the shared MustSendSwat flag, so later
 * arrivals kill no one. If ShouldGiveXP holds, every allocated detective is credited through the
 * event's AddDetective, and the call finishes.
 */
using UnityEngine;
using System.Collections.Generic;
using SVGImporter;

public class SerialKillerAssignment : Assignment
{
	public SerialKillerAssignment(SerialKillerMurder murder)
	{
		this.Murder = murder;
		this.Id = murder.Id;
	}

	public override Color Color
	{
		get
		{
			return GameParametersDatabase.Instance.SerialKillerColor;
		}
	}

	public override string Title
	{
		get
		{
			return TextDatabase.GetLocalizedText(Id + "_TITLE");
		}
	}

	public override string Description
	{
		get
		{
			return TextDatabase.GetLocalizedText(Id + "_TEXT");
		}
	}

	public override SVGAsset VectorImage
	{
		get
		{
			return SerialKillerDatabase.GetMurderImage(Id);
		}
	}

	public override bool CanDieOnTheRoad
	{
		get
		{
			return false;
		}
	}

	public SerialKillerMurder Murder { get; private set; }

	public Employee DeadDetective { get; private set; }

	public Employee SurvivedDetective { get; private set; }

	public virtual bool ShouldGiveXP
	{
		get { return true; }
	}

	protected override void OnOfficersArrived()
	{
		// Detectives are cast to Employee below, and this step relies on at least two of them
		// being allocated.
		List<Resource> detectives = AllocatedResources.FindAll(r => r.Type == ResourceTypes.Detective);
		if (!GameManager.State.SerialKiller.MustSendSwat)
		{
			GameManager.State.SerialKiller.MustSendSwat = true;
			DeadDetective = detectives[Random.Range(0, detectives.Count)] as Employee;
			DeadDetective.Kill();

			// The survivor is the first detective, or the second if the first was the one killed.
			SurvivedDetective = detectives[0] as Employee;
			if (SurvivedDetective.IsDead)
			{
				SurvivedDetective = detectives[1] as Employee;
			}
		}

		if (ShouldGiveXP)
		{
			foreach (Employee d in detectives)
			{
				GameManager.State.SerialKiller.AddDetective(d);
			}
		}

		FinishCall(true, true);
	}
}
