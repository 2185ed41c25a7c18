/*
 * A timed assignment for Atticus, built from AtticusData in two kinds. The trigger mission,
 * offered by Atticus.StartTheDay, shows no countdown, is never critical and times out at shift
 * end; when officers arrive it makes Atticus available and enables his building. Regular missions
 * time out through the base countdown or once Atticus is no longer available, and on arrival they
 * queue a message. Both kinds report illegal activity when officers are sent, and both pay Money
 * through ShowMoneyMessage.
 */
using SVGImporter;
using UnityEngine;

public class AtticusMission : TimedAssignment
{
	private AtticusData data;

	public AtticusMission(AtticusData data, bool triggerMission)
	{
		this.data = data;

		Id = data.Id;
		IsTriggerMission = triggerMission;
		Location = new Location(LocationDatabase.Instance[data.LocationId]);
		RemainingTime = data.Duration;
		Time = GameUtilities.DataTimeToGameTime(data.Time);
	}

	public override string Title
	{
		get { return TextDatabase.GetLocalizedText("AtticusMissionTitle"); }
	}

	public override string Description
	{
		get { return TextDatabase.GetLocalizedText(Id + "_TEXT"); }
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

	public override Color Color { get { return GameParametersDatabase.Instance.AtticusColor; } }
	public override Color TextColor { get { return Color.white; } }

	public override string RemainingTimeText
	{
		get
		{
			return IsTriggerMission ? string.Empty : base.RemainingTimeText;
		}
	}

	public override bool IsCritical
	{
		get { return !IsTriggerMission && base.IsCritical; }
	}

	public override bool TimedOut
	{
		get
		{
			// Atticus.Defeat clears IsAvailable, so regular missions still pending time out and
			// TimedAssignment fails them.
			return IsTriggerMission ? GameManager.State.ShiftFinished
				: base.TimedOut || !GameManager.State.Atticus.IsAvailable;
		}
	}

	public bool IsTriggerMission { get; private set; }

	public override SVGAsset VectorImage
	{
		get
		{
			return IsTriggerMission ? Resources.Load<SVGAsset>("Atticus/AtticusTriggerMission")
				: Resources.Load<SVGAsset>("Atticus/AtticusMission");
		}
	}

	public override bool CanDieOnTheRoad
	{
		get { return false; }
	}

	public override void SendOfficers(System.Collections.Generic.List<Resource> resources)
	{
		base.SendOfficers(resources);
		GameManager.State.LabourUnion.ReportIllegalActivity();
	}

	protected override void OnOfficersArrived()
	{
		if (IsTriggerMission)
		{
			GameManager.State.Atticus.IsAvailable = true;
			ClickableBuildingSingleton<AtticusCorpBuildingOnTheMap>.Instance.Enable();
			string title = TextDatabase.GetLocalizedText("AtticusStartMessageTitle");
			string message = TextDatabase.GetLocalizedText("AtticusStartMessageText");
			string from = TextDatabase.GetLocalizedText("AtticusBoss");
			string buttonText = TextDatabase.GetLocalizedText("Proceed");

			BaseWindowSingleton<GenericMessageWithPortraitWindow>.Instance.Show(title,
				from, message, buttonText, "Atticus/AtticusBoss", () =>
				{
					ShowMoneyMessage();
				});
		}
		else
		{
			string from = TextDatabase.GetLocalizedText("AtticusBoss");
			MessageList.Instance.AddNewMessage(Title, from, ShowMoneyMessage);
		}

		// The call finishes at once, while the message windows run later from their callbacks.
		FinishCall(true, false);
	}

	private void ShowMoneyMessage()
	{
		string message = TextDatabase.GetLocalizedText("AtticusMissionMoneyMessage");
		string from = TextDatabase.GetLocalizedText("AtticusBoss");
		// Money is earned in the window's callback, not when the window opens.
		BaseWindowSingleton<MoneyRecievedWindow>.Instance.Show(Title, from, message, "Messages/IllegalMoney", Money, "Sounds/Illegal Money", () =>
		{
			GameManager.State.Jack.Earn(Money);
		});
	}
}
