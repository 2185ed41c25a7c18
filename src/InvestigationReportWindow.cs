using System.Collections.Generic;
using TMPro;
using UnityEngine;

/// <summary>
/// The daily report of a case: what the detectives brought in, the new clue frames, or the
/// detectives who died on the job.
/// </summary>
public class InvestigationReportWindow : BaseWindowSingleton<InvestigationReportWindow>
{
	[SerializeField]
	private TextMeshProUGUI Title;

	[SerializeField]
	private TextMeshProUGUI Message;

	[SerializeField]
	private InvestigationFrame FrameTemplate;

	[SerializeField]
	private Transform FramesList;

	[SerializeField]
	private TextMeshProUGUI DeadDetectives;

	private List<GameObject> frames = new List<GameObject>();

	public void Show(Investigation investigation)
	{
		Title.text = investigation.Title;
		// One text per result, e.g. "InvestigationReportBrings2Correct1Incorrect".
		Message.text = TextDatabase.GetLocalizedText("InvestigationReport" + investigation.Result);

		foreach (GameObject frame in frames)
		{
			UnityEngine.Object.Destroy(frame);
		}
		frames.Clear();

		// A day with a death brings no frames; NewFramesThisDay still holds an earlier day's.
		if (investigation.Result != InvestigationResults.DetectiveDies && investigation.NewFramesThisDay != null)
		{
			foreach (int frameId in investigation.NewFramesThisDay)
			{
				InvestigationFrame frame = UnityEngine.Object.Instantiate(FrameTemplate);
				frame.InitializeFrame(investigation.Id, frameId, true, false);
				frame.transform.SetParent(FramesList);
				frame.transform.localScale = new Vector3(1f, 1f, 1f);
				frames.Add(frame.gameObject);
			}
		}

		DeadDetectives.text = "";
		if (investigation.Result == InvestigationResults.DetectiveDies && investigation.DeadDetectives != null)
		{
			foreach (Employee detective in investigation.DeadDetectives)
			{
				DeadDetectives.text += detective.Name + "\n";
			}
		}

		Open();
	}
}
