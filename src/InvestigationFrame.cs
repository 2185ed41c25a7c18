using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One picture of a case's crime sequence: the fixed begin and end pictures, or a clue frame the
/// detectives found, which sits on an InvestigationFrameSlot and is moved between the lists.
/// </summary>
public class InvestigationFrame : MonoBehaviour
{
	[SerializeField]
	private Image Image;

	[SerializeField]
	private GameObject NewFrameMarker;

	/// <summary>
	/// The clue frame's number in the case data; 0 for the begin and end pictures, the value an
	/// empty wall slot holds.
	/// </summary>
	public int FrameId { get; private set; }

	public void InitializeBeginFrame(string investigationId)
	{
		FrameId = 0;
		Image.sprite = InvestigationDatabase.GetInvestigationBeginFrame(investigationId);
		Image.raycastTarget = false;
		NewFrameMarker.SetActive(false);
	}

	public void InitializeEndFrame(string investigationId)
	{
		FrameId = 0;
		Image.sprite = InvestigationDatabase.GetInvestigationEndFrame(investigationId);
		Image.raycastTarget = false;
		NewFrameMarker.SetActive(false);
	}

	/// <summary>
	/// isNew marks a frame found since the case was last looked at; interactable lets the pointer
	/// reach the picture.
	/// </summary>
	public void InitializeFrame(string investigationId, int frameId, bool isNew, bool interactable)
	{
		FrameId = frameId;
		Image.sprite = InvestigationDatabase.GetInvestigationFrame(investigationId, frameId);
		Image.raycastTarget = interactable;
		NewFrameMarker.SetActive(isNew);
	}
}
