/*
 * Show fills the title, shows the evidence image when rightLocation is true and the location image
 * otherwise, sets the matching message and image, and opens the window only after everything is
 * set.
 */
using SVGImporter;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Report of a checked evidence site: the evidence when it was the right one, otherwise the empty
/// site.
/// </summary>
public class SerialKillerEvidenceReportWindow : BaseWindowSingleton<SerialKillerEvidenceReportWindow>
{
	[SerializeField]
	private TextMeshProUGUI Title;

	[SerializeField]
	private TextMeshProUGUI Message;

	[SerializeField]
	private SVGImage EvidenceImage;

	[SerializeField]
	private Image LocationImage;

	public void Show(SerialKillerEvidenceAssignment assignment, bool rightLocation)
	{
		Title.text = assignment.Title;
		EvidenceImage.gameObject.SetActive(rightLocation);
		LocationImage.gameObject.SetActive(!rightLocation);
		if (rightLocation)
		{
			string text = TextDatabase.GetLocalizedText("SerialKillerEvidenceFoundMessage");
			// The evidence text follows the found message after a blank line, and only when it is
			// not empty.
			if (!string.IsNullOrEmpty(assignment.Murder.EvidenceText))
			{
				text += "\n\n" + assignment.Murder.EvidenceText;
			}
			Message.text = text;
			EvidenceImage.vectorGraphics = assignment.Murder.EvidenceImage;
		}
		else
		{
			Message.text = TextDatabase.GetLocalizedText("SerialKillerEvidenceNotFoundMessage");
			LocationImage.sprite = assignment.Image;
		}
		Open();
	}
}
