/*
 * Yes/no window whose yes button is enabled only when bodies can be taken. The accept callback
 * runs once on close, and only after a yes; a no calls nothing.
 */
using System;
using UnityEngine.UI;

public class MadDoctorMessageWindow : BaseWindowSingleton<MadDoctorMessageWindow>
{
	[UnityEngine.SerializeField]
	private Button YesButton;

	private Action acceptCallback;

	private bool accepted;

	public void Show(bool canTakeBodies, Action acceptCallback)
	{
		this.acceptCallback = acceptCallback;
		YesButton.interactable = canTakeBodies;
		accepted = false;
		Open();
	}

	public void OnYes()
	{
		accepted = true;
		Close();
	}

	public void OnNo()
	{
		accepted = false;
		Close();
	}

	protected override void OnClose()
	{
		base.OnClose();
		if (accepted)
		{
			Action action = acceptCallback;
			// The callback is cleared before it is invoked, so one that reopens the window keeps
			// its newly set callback.
			acceptCallback = null;
			if (action != null)
			{
				action();
			}
		}
	}
}
