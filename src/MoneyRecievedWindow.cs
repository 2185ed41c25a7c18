/*
 * A window announcing money received, either salary, a mafia assignment reward or a caller's own
 * text, with an image, a formatted amount and a sound; an optional callback runs once when the
 * window closes.
 */
using System;
using SVGImporter;
using UnityEngine;
using UnityEngine.UI;

public class MoneyRecievedWindow : BaseWindowSingleton<MoneyRecievedWindow>
{
	[SerializeField] private TMPro.TextMeshProUGUI Title;
	[SerializeField] private TMPro.TextMeshProUGUI Sender;
	[SerializeField] private TMPro.TextMeshProUGUI Message;
	[SerializeField] private TMPro.TextMeshProUGUI Money;
	[SerializeField] private Image Image;
	[SerializeField] private SVGImage VectorImage;
	[SerializeField] private AudioSource EffectAudioSource;

	private Action callback;

	public void ShowSalary(int salary)
	{
		Show(TextDatabase.GetLocalizedText("SalaryTitle"), TextDatabase.GetLocalizedText("SalarySender"), TextDatabase.GetLocalizedText("SalaryMessage"),
		"Messages/LegalMoney", salary, "Sounds/Salary");
	}

	public void ShowAssignmentReward(MafiaAssignment assignment)
	{
		Show(TextDatabase.GetLocalizedText("MafiaAssignmentRewardTitle"), assignment.From, TextDatabase.GetLocalizedText("MafiaAssignmentRewardMessage"),
		"Messages/IllegalMoney", assignment.Reward, "Sounds/Illegal Money");
	}

	public void Show(string title, string sender, string message, string imagePath, int money, string audio, Action callback = null)
	{
		this.callback = callback;
		Open();

		Title.text = title;
		Sender.text = sender;
		Message.text = message;

		// The image path is tried first as a vector asset and, if none loads, as a sprite, so only
		// one of the two image objects is active.
		var svgAsset = Resources.Load<SVGAsset>(imagePath);
		if (svgAsset != null)
		{
			VectorImage.gameObject.SetActive(true);
			Image.gameObject.SetActive(false);
			VectorImage.vectorGraphics = svgAsset;
		}
		else
		{
			VectorImage.gameObject.SetActive(false);
			Image.gameObject.SetActive(true);
			Image.sprite = Resources.Load<Sprite>(imagePath);
		}
		Money.text = TextFormatter.Money(money);

		if (!string.IsNullOrEmpty(audio))
		{
			SoundUtility.Play(Resources.Load<AudioClip>(audio), EffectAudioSource);
		}
	}

	protected override void OnClose()
	{
		base.OnClose();
		// The callback is taken and cleared before being invoked, so a callback that calls Show
		// again keeps its new callback instead of having it wiped.
		var cb = callback;
		callback = null;
		if (cb != null)
		{
			cb();
		}
	}
}
