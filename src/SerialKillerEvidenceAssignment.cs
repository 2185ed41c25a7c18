/*
 * Evidence search at one of a murder's candidate locations, chosen by a 1-based index. Only the
 * right location grants detective XP. The assignment times out on collaboration, found or expired
 * evidence, a found suspect or shift end. On arrival it runs the base logic, posts a report and
 * hands its index back to the murder.
 */
using System;
using SVGImporter;

public class SerialKillerEvidenceAssignment : SerialKillerAssignment
{
	private int index;

	private bool rightLocation;

	private Action<int> arrivedCallback;

	public SerialKillerEvidenceAssignment(SerialKillerMurder murder, int index, bool rightLocation, Action<int> callback) : base(murder)
	{
		arrivedCallback = callback;
		this.Id = murder.Id;
		this.index = index;
		this.rightLocation = rightLocation;
		// GetLocation takes the same 1-based index.
		this.Location = murder.GetLocation(index);
	}

	public override SVGAsset VectorImage
	{
		get { return null; }
	}

	public override UnityEngine.Sprite Image
	{
		get { return this.Location.Image; }
	}

	public override bool ShouldGiveXP
	{
		get { return rightLocation; }
	}

	public override bool TimedOut { get { return GameManager.State.SerialKiller.IsCollaboaratingWithFeds || Murder.EvidenceTimedOut || Murder.EvidenceFound || GameManager.State.SerialKiller.SuspectFound || GameManager.State.ShiftFinished; } }

	public override string Description
	{
		get
		{
			return TextDatabase.GetLocalizedText(Id + "_CLUE");
		}
	}

	protected override void OnOfficersArrived()
	{
		base.OnOfficersArrived();

		string message = TextDatabase.GetLocalizedText("SerialKillerEvidenceNotification");
		MessageList.Instance.AddNewMessage(Title, message, () =>
			{
				BaseWindowSingleton<SerialKillerEvidenceReportWindow>.Instance.Show(this, rightLocation);
			});

		// Tells the murder which location was visited, so it can mark it checked or mark the
		// evidence found.
		arrivedCallback(index);
		// The reference is dropped after its one use.
		arrivedCallback = null;
	}
}
