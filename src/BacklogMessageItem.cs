/*
 * Shows one backlog message as a list row: Initialie copies its title and sender into the labels
 * and picks a status icon, and ShowMessage opens the shared message window with the message's full
 * text, image and audio. The icon is refreshed again on each enable, so a row shown again later
 * reflects progress that changed while it was hidden.
 */
using TMPro;
using UnityEngine.UI;
using UnityEngine;

public class BacklogMessageItem : ListUIItem
{
	[SerializeField]
	private TextMeshProUGUI Title;

	[SerializeField]
	private TextMeshProUGUI Sender;

	[SerializeField]
	private Image ProgressIcon;

	[SerializeField]
	private Sprite FailSprite;

	[SerializeField]
	private Sprite SuccessSprite;

	[SerializeField]
	private Sprite InProgressSprite;

	private BacklogMessage message;

	public void Initialie(BacklogMessage message)
	{
		this.message = message;
		Title.text = message.Title;
		Sender.text = message.Sender;
		UpdateProgressIcon();
	}

	public void ShowMessage()
	{
		BaseWindowSingleton<GenericMessageWindow>.Instance.Show(
			message.Title, 
			message.Sender, 
			message.Text, 
			message.ImagePath, 
			message.AudioPath, 
			false, 
			null, 
			null);
	}

	private void OnEnable()
	{
		UpdateProgressIcon();
	}

	private void UpdateProgressIcon()
	{
		// OnEnable can run before Initialie has set a message, so the refresh is skipped until
		// then.
		if (message == null)
		{
			return;
		}

		// Reactivated first so that a row which was hidden for None gets its icon back once
		// progress moves on.
		ProgressIcon.gameObject.SetActive(true);
		switch (message.Progress)
		{
			case BacklogItemProgress.None:
				ProgressIcon.gameObject.SetActive(false);
				break;
			case BacklogItemProgress.InProgress:
				ProgressIcon.sprite = InProgressSprite;
				break;
			case BacklogItemProgress.Success:
				ProgressIcon.sprite = SuccessSprite;
				break;
			case BacklogItemProgress.Fail:
				ProgressIcon.sprite = FailSprite;
				break;
			default:
				// A progress value outside the four handled cases raises an exception instead of
				// keeping the previous sprite.
				throw new System.ApplicationException($"Invalid backlog progress: {message.Progress}");
		}
	}
}
