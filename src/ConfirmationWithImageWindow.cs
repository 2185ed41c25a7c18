/*
 * Shows a yes/no confirmation with a vector image loaded from Resources, a title, a message and an
 * optional sender, and reports the answer through a callback when the window closes. Show fills
 * the fields, enables the yes button only if the player has enough money, and opens the window.
 * OnYes and OnNo record the answer and close the window, and OnClose passes the recorded answer to
 * the callback.
 */
using System;
using SVGImporter;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ConfirmationWithImageWindow : BaseWindowSingleton<ConfirmationWithImageWindow>
{
	[SerializeField]
	private SVGImage SVGImage;

	[SerializeField]
	private TextMeshProUGUI Title;

	[SerializeField]
	private TextMeshProUGUI Message;

	[SerializeField]
	private TextMeshProUGUI Sender;

	[SerializeField]
	private Button YesButton;

	[SerializeField]
	private TextMeshProUGUI YesText;

	[SerializeField]
	private GameObject NotEnoughMoneyMessage;

	private Action<bool> callback;

	private bool accepted;

	public void Show(string title, string sender, string message, string imagePath, int neededMoney, Action<bool> callback)
	{
		this.callback = callback;
		SVGImage.vectorGraphics = Resources.Load<SVGAsset>(imagePath);
		Title.text = title;
		Message.text = message;
		Sender.text = sender;
		// The sender's grandparent object is hidden when the sender is null or empty, so the whole
		// sender row disappears, not just its text.
		Sender.transform.parent.parent.gameObject.SetActive(!string.IsNullOrEmpty(sender));
		// The check uses >=, so a needed amount of 0 enables the button at any non-negative
		// balance. The not-enough-money message is the inverse of the button state.
		YesButton.interactable = GameManager.State.Jack.Money >= neededMoney;
		NotEnoughMoneyMessage.SetActive(!YesButton.interactable);
		if (neededMoney > 0)
		{
			YesText.text = TextDatabase.GetLocalizedText("Yes") + " (" + TextFormatter.Money(neededMoney) + ")";
		}
		else
		{
			YesText.text = TextDatabase.GetLocalizedText("Yes");
		}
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
		// The callback is cleared before it is invoked, so a callback that calls Show again keeps
		// the new callback instead of having it wiped.
		Action<bool> action = callback;
		callback = null;
		action(accepted);
	}
}
