/*
 * Builds the backlog tab from the shared game state, with one day item per day and the newest day
 * first. UpdateList walks the backlog from its end and asks GetDayItem for a new day item whenever
 * the day changes. GetDayItem reuses a matching item or makes one from the template and places it
 * at the running dayItemIndex. After 14 day items in one pass it returns null, which ends the
 * walk.
 */
using System.Collections.Generic;
using UnityEngine;

public class BacklogTab : MonoBehaviour
{
	private const int MaxDays = 14;

	[SerializeField]
	private GameObject NoMessages;

	[SerializeField]
	private BacklogDayItem DayItemTemplate;

	[SerializeField]
	private Transform List;

	private int dayItemIndex;

	private List<BacklogDayItem> dayItems = new List<BacklogDayItem>();

	private void Awake()
	{
		UpdateList();
	}

	private void OnEnable()
	{
		UpdateList();
	}

	private void UpdateList()
	{
		if (GameManager.State.Backlog.Count == 0)
		{
			NoMessages.SetActive(true);
			return;
		}

		NoMessages.SetActive(false);

		BacklogDayItem dayItem = null;
		// Reset on each pass because it is both the sibling position for new items and the count
		// checked against MaxDays.
		dayItemIndex = 0;

		for (int i = GameManager.State.Backlog.Count - 1; i >= 0; i--)
		{
			BacklogMessage message = GameManager.State.Backlog[i];

			// the backlog is FIFO, so new messages will be at the top of the list
			if (dayItem == null
				|| dayItem.Day != message.Day)
			{
				dayItem = GetDayItem(message.Day);
			}

			if (dayItem == null)
			{
				// reached the limit
				break;
			}

			dayItem.AddMessage(message);
		}
	}

	private BacklogDayItem GetDayItem(int day)
	{
		if (dayItemIndex >= MaxDays)
		{
			return null;
		}

		for (int i = 0; i < dayItems.Count; i++)
		{
			if (dayItems[i].Day == day)
			{
				dayItemIndex++;
				return dayItems[i];
			}
		}

		BacklogDayItem item = Instantiate(DayItemTemplate.gameObject).GetComponent<BacklogDayItem>();
		item.transform.SetParent(List);
		item.transform.localScale = new Vector3(1, 1, 1);
		item.Initialize(day);
		dayItems.Add(item);
		item.transform.SetSiblingIndex(dayItemIndex);
		dayItemIndex++;

		return item;
	}
}
