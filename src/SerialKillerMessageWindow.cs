using System;
using SVGImporter;
using TMPro;
using UnityEngine;

/// <summary>
/// The killer's message left at a murder scene; the callback runs once the window is closed.
/// </summary>
public class SerialKillerMessageWindow : BaseWindowSingleton<SerialKillerMessageWindow>
{
	[SerializeField]
	private TextMeshProUGUI Title;

	[SerializeField]
	private TextMeshProUGUI Message;

	[SerializeField]
	private SVGImage CardImage;

	private Action callback;

	public void Show(SerialKillerMurder murder, Action callback)
	{
		this.callback = callback;
		Title.text = string.Format(TextDatabase.GetLocalizedText("SerialKillerMessageTitle"), murder.Number);
		Message.text = murder.Message;
		CardImage.vectorGraphics = murder.CardImage;
		Open();
	}

	/// <summary>
	/// The callback is cleared before it runs, so a Show from inside it keeps its own.
	/// </summary>
	protected override void OnClose()
	{
		base.OnClose();
		Action action = callback;
		callback = null;
		if (action != null)
		{
			action();
		}
	}
}
