using UnityEngine;

/// <summary>
/// Sends detectives to a serial killer's murder scene or evidence site. After the first visit has
/// cost a detective, SWAT must go along.
/// </summary>
public class SerialKillerDispatchWindow : DispatchWindowSingletone<SerialKillerDispatchWindow>
{
	[SerializeField]
	private DetectiveCardList CardList;

	public override bool UsesDetectiveCardList
	{
		get
		{
			return true;
		}
	}

	protected override void OnInitialize(Assignment assignment)
	{
		SwatSlot.SlotEnabled = GameManager.State.SerialKiller.MustSendSwat;
	}

	protected override void OnOpen()
	{
		CardList.Show();
	}

	/// <summary>
	/// The base close runs only after the card list's hide finishes.
	/// </summary>
	public override void Close()
	{
		CardList.Hide(() => base.Close());
	}
}
