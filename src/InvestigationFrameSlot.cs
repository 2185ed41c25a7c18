using UnityEngine;

/// <summary>
/// A place for one clue frame, in the crime sequence or in the grid of found frames. Clicking a
/// slot that holds a frame sends the frame to the first empty slot of the other list.
/// </summary>
public class InvestigationFrameSlot : ListUIItem
{
	private InvestigationFrame frame;

	public InvestigationFrame Frame
	{
		get
		{
			return frame;
		}
	}

	/// <summary>
	/// Detaches the frame and returns it, or null when the slot is empty.
	/// </summary>
	public InvestigationFrame ClearSlot()
	{
		InvestigationFrame cleared = frame;
		frame = null;
		if (cleared != null)
		{
			cleared.transform.SetParent(null);
		}
		return cleared;
	}

	public void PutFrameOnThisSlot(InvestigationFrame frame)
	{
		this.frame = frame;
		frame.transform.SetParent(transform);
		// SetParent keeps world scale by default, so the local scale is reset to 1.
		frame.transform.localScale = new Vector3(1f, 1f, 1f);
		frame.transform.localPosition = Vector3.zero;
	}

	protected override void OnClick()
	{
		if (frame != null)
		{
			InvestigationScreen.Instance.SendFrameToOtherList(this);
			InvestigationScreen.Instance.UpdateNavigationGroups();
		}
	}
}
