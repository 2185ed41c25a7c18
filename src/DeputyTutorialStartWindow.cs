/*
 * Asks a yes/no tutorial question and reports the choice to a callback when the window closes.
 */
using System;
using TMPro;
using UnityEngine;

class DeputyTutorialStartWindow : BaseWindowSingleton<DeputyTutorialStartWindow>
{
	[SerializeField]
	private TextMeshProUGUI Message;
	
	private bool answer;
	private Action<bool> callback;

	public void Show(string message, Action<bool> callback)
	{
		Message.text = message;
		this.callback = callback;
		// Reset so closing without either button reports no.
		answer = false;
		Open();
	}

	public void OnYes()
	{
		answer = true;
		Close();
	}

	public void OnNo()
	{
		answer = false;
		Close();
	}

	protected override void OnClose()
	{
		base.OnClose();
		callback(answer);
	}
}
