/*
 * Crime-scene assignment at the murder's location; it times out when the investigation ends or the
 * shift finishes. On arrival it runs the base logic, posts a frames report and calls its callback
 * once, which marks the murder's frames found.
 */
using System;

public class SerialKillerMurderAssignment : SerialKillerAssignment
{
	private Action arrivedCallback;

	public SerialKillerMurderAssignment(SerialKillerMurder murder, Action callback) : base(murder)
	{
		arrivedCallback = callback;
		this.Location = murder.Location;
	}

	public override bool TimedOut { get { return GameManager.State.SerialKiller.FinishedInvestigation || GameManager.State.ShiftFinished; } }

	protected override void OnOfficersArrived()
	{
		base.OnOfficersArrived();

		string message = TextDatabase.GetLocalizedText("SerialKillerNewFramesNotification");
		MessageList.Instance.AddNewMessage(Title, message, () =>
			{
				BaseWindowSingleton<SerialKillerFramesReportWindow>.Instance.Show(this);
			});

		arrivedCallback();
		arrivedCallback = null;
	}
}
