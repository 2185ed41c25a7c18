/*
 * Keeps a list of call cards, one per assignment, and a map pin for each. When a full-screen
 * window is open, new calls wait in a queue, and `Update` adds them once the list can accept them
 * again. Each new card goes at the top of the list and is linked both ways with its pin. Card
 * sizes are recomputed after every addition and once a second while the list is usable.
 */
using System.Collections.Generic;
using UnityEngine;

public class CallList : MonoBehaviour
{
	[SerializeField]
	private CallListItem CallItemTemplate;
	[SerializeField]
	private Transform ListRoot;

	private List<Assignment> assignmentsToAdd = new List<Assignment>();
	private float timeSinceUpdate;

	/// <summary>
	/// False while a full-screen window is open; `AddNewItem` and `Update` both use it to decide
	/// whether cards may be created now.
	/// </summary>
	public bool CanAdd
	{
		get
		{
			return !WindowManager.IsFullScreenWindowOpened;
		}
	}

	public void AddNewItem(Assignment call)
	{
		if (CanAdd)
		{
			AddNewItemInternal(call);
		}
		else
		{
			// Queued calls keep their arrival order and are added in that order.
			assignmentsToAdd.Add(call);
		}
	}

	private void Update()
	{
		if (!CanAdd)
		{
			return;
		}

		foreach (Assignment call in assignmentsToAdd)
		{
			AddNewItemInternal(call);
		}
		assignmentsToAdd.Clear();

		// The timer advances only while cards can be added, because the early return above skips
		// it when they can't.
		timeSinceUpdate += Time.deltaTime;
		if (timeSinceUpdate < 1f)
		{
			return;
		}
		timeSinceUpdate = 0f;
		UpdateCardSizes();
	}

	private void AddNewItemInternal(Assignment call)
	{
		CallListItem cardInstance = GameObject.Instantiate(CallItemTemplate.gameObject).GetComponent<CallListItem>();
		// `SetParent` without a second argument keeps the world transform, so the local scale can
		// change; the next line resets it to 1.
		cardInstance.transform.SetParent(ListRoot);
		cardInstance.transform.localScale = new Vector3(1f, 1f, 1f);
		// The newest call becomes the first child, so it appears at the top of the list.
		cardInstance.transform.SetAsFirstSibling();

		// Setup
		cardInstance.Initialize(call);
		MapPin pin = Map.AddNewCallPin(call);
		pin.SetCallListItem(cardInstance);
		cardInstance.SetPin(pin);

		UpdateCardSizes();
	}

	/// <summary>
	/// Scales every child so that all of them fit in the list's height, up to full size. For
	/// example, if the children need twice the height available, the scale is 0.5. With no children
	/// the loop does nothing.
	/// </summary>
	private void UpdateCardSizes()
	{
		float totalWidth = ListRoot.GetComponent<RectTransform>().rect.height;
		int childCount = ListRoot.childCount;
		float optimalWidth = MapListItem.itemHeight * childCount;
		float scale = Mathf.Clamp(totalWidth / optimalWidth, 0f, 1f);
		for (int i = 0; i < childCount; i++)
		{
			MapListItem item = ListRoot.GetChild(i).GetComponent<MapListItem>();
			item.SetListElementSize(scale);
		}
	}
}
