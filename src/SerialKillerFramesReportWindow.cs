using SVGImporter;
using TMPro;
using UnityEngine;

/// <summary>
/// Report of a murder scene: the scene, the three film frames found there and, on the first visit,
/// the detective the killer took and the one who survived. Closing it brings up the killer's
/// message if its clue was not read yet.
/// </summary>
public class SerialKillerFramesReportWindow : BaseWindowSingleton<SerialKillerFramesReportWindow>
{
	[SerializeField]
	private TextMeshProUGUI Title;

	[SerializeField]
	private TextMeshProUGUI Message;

	[SerializeField]
	private SVGImage MurderImage;

	[SerializeField]
	private SVGImage[] Frames;

	[SerializeField]
	private GameObject DetectivesRoot;

	[SerializeField]
	private EmployeeCard DeadDetectiveCard;

	[SerializeField]
	private EmployeeCard SurvivedDetectiveCard;

	private SerialKillerMurder murder;

	public void Show(SerialKillerMurderAssignment assignment)
	{
		murder = assignment.Murder;
		Title.text = assignment.Title;
		MurderImage.vectorGraphics = murder.MurderImage;
		for (int i = 0; i < Frames.Length; i++)
		{
			Frames[i].vectorGraphics = murder.GetFrame(i + 1);
		}

		if (assignment.DeadDetective != null)
		{
			Message.text = string.Format(TextDatabase.GetLocalizedText("SerialKillerDetectiveKilledMessage"), assignment.DeadDetective.FullName);
			DetectivesRoot.SetActive(true);
			DeadDetectiveCard.Initialize(assignment.DeadDetective);
			SurvivedDetectiveCard.Initialize(assignment.SurvivedDetective);
		}
		else
		{
			Message.text = TextDatabase.GetLocalizedText("SerialKillerFramesFoundMessage");
			DetectivesRoot.SetActive(false);
		}
		Open();
	}

	protected override void OnClose()
	{
		base.OnClose();
		SerialKillerMurder found = murder;
		murder = null;
		if (found != null && !found.ClueFound)
		{
			BaseWindowSingleton<SerialKillerMessageWindow>.Instance.Show(found, found.OnMessageRecieved);
		}
	}
}
