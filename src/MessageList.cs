/*
 * Keeps the map's message list: a message is added at the top at once, queued while a full-screen
 * window is open, or scheduled for a game hour and released at most one per second. Message data
 * lives in static lists, so queued, scheduled and unclicked messages survive the list being
 * destroyed and loaded again; Awake clears them when the day has not started and otherwise
 * rebuilds the unclicked items. Each added item is tracked in listedMessages until clicked, and
 * card sizes shrink so all items fit the list's height.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MessageList : MonoBehaviour
{
	private class ScheduledMessage
	{
		public float Time;
		public string Title;
		public string Message;
		public Action ClickCallback;
		public Action TimeCallback;
	}

	[SerializeField] private MessageListItem MessageItemTemplate;
	[SerializeField] private Transform ListRoot;

	private float timeSinceUpdate = 0.0f;

	// The day's messages outlive the map: the music room loads it again mid-shift.

	private static List<ScheduledMessage> messagesToAdd = new List<ScheduledMessage>();

	private static List<ScheduledMessage> scheduledMessages = new List<ScheduledMessage>();

	/// <summary>
	/// Messages on the list, not yet clicked.
	/// </summary>
	private static List<ScheduledMessage> listedMessages = new List<ScheduledMessage>();

	public static MessageList Instance
	{
		get; private set;
	}

	public event MessageDelegate OnNewMessag;

	/// <summary>
	/// Counts listed items, including a clicked one still waiting for its delayed destroy, plus
	/// scheduled messages not yet released.
	/// </summary>
	public int NumUnreadMessages => ListRoot.childCount + scheduledMessages.Count;

	public bool CanAdd => !WindowManager.IsFullScreenWindowOpened;

	public void AddNewMessage(string title, string message, Action clickCallback)
	{
		if (CanAdd)
		{
			AddMessageInternal(title, message, clickCallback);
		}
		else
		{
			var queued = new ScheduledMessage();
			queued.Title = title;
			queued.Message = message;
			queued.ClickCallback = clickCallback;
			messagesToAdd.Add(queued);
		}
	}

	public void ScheduleNewMessage(string title, string message, Action clickCallback, Action timeCallback, float time)
	{
		var scheduled = new ScheduledMessage();
		scheduled.Title = title;
		scheduled.Message = message;
		scheduled.ClickCallback = clickCallback;
		scheduled.Time = time;
		scheduled.TimeCallback = timeCallback;
		scheduledMessages.Add(scheduled);
	}

	public void ShowNotification()
	{
		for (int i = 0; i < ListRoot.childCount; i++)
		{
			var item = ListRoot.GetChild(i).GetComponent<MessageListItem>();
			if (item != null)
			{
				item.PlayNotify();
			}
		}
	}

	private void Awake()
	{
		Instance = this;
		if (!GameManager.DayStarted)
		{
			messagesToAdd.Clear();
			scheduledMessages.Clear();
			listedMessages.Clear();
			return;
		}

		// A map loaded while the day runs lists again the messages not yet clicked, oldest first.
		var listed = new List<ScheduledMessage>(listedMessages);
		// Cleared before re-adding because AddMessageInternal inserts each message into
		// listedMessages again.
		listedMessages.Clear();
		// Each re-add goes to the front, so adding oldest first restores the order: stored [C, B,
		// A] with C newest is added A, B, C and ends as [C, B, A] with C on top.
		listed.Reverse();
		listed.ForEach(m => AddMessageInternal(m.Title, m.Message, m.ClickCallback));
	}

	private void Update()
	{
		if (!CanAdd)
		{
			return;
		}

		foreach (var queued in messagesToAdd)
		{
			AddMessageInternal(queued.Title, queued.Message, queued.ClickCallback);
		}
		messagesToAdd.Clear();

		// The timer only advances while messages can be added, so scheduled messages also wait out
		// a full-screen window.
		timeSinceUpdate += Time.deltaTime;

		if (timeSinceUpdate < 1.0f)
		{
			return;
		}

		timeSinceUpdate = 0.0f;

		AddScheduledMessages();
		UpdateCardSizes();
	}

	private void OnDestroy()
	{
		Instance = null;
	}

	private void AddMessageInternal(string title, string message, Action clickCallback)
	{
		var item = Instantiate(MessageItemTemplate.gameObject).GetComponent<MessageListItem>();
		item.transform.SetParent(ListRoot);
		item.transform.SetAsFirstSibling();
		var listed = new ScheduledMessage { Title = title, Message = message, ClickCallback = clickCallback };
		listedMessages.Insert(0, listed);
		item.Initialize(title, message, () =>
		{
			listedMessages.Remove(listed);
			if (clickCallback != null)
			{
				clickCallback();
			}
		});
		UpdateCardSizes();
		if (OnNewMessag != null)
		{
			OnNewMessag(item);
		}
	}

	private void AddScheduledMessages()
	{
		for (int i = 0; i < scheduledMessages.Count; i++)
		{
			var scheduled = scheduledMessages[i];
			// Once the shift is finished every scheduled message is due, whatever its time.
			if (GameManager.State.HoursPassed >= scheduled.Time || GameManager.State.ShiftFinished)
			{
				scheduledMessages.Remove(scheduled);
				if (scheduled.TimeCallback != null)
				{
					scheduled.TimeCallback();
				}
				AddNewMessage(scheduled.Title, scheduled.Message, scheduled.ClickCallback);
				// Stops after one release because the list was just changed; the next due message
				// waits for the next one-second tick.
				break;
			}
		}
	}

	private void UpdateCardSizes()
	{
		float height = ListRoot.GetComponent<RectTransform>().rect.height;
		int numChildren = ListRoot.childCount;
		float expectedHeight = MapListItem.itemHeight * numChildren;
		// Scales items so all fit the list height, capped at 1: a list 600 high with items of 100
		// and 8 children gives 0.75, while fewer items keep full size.
		float scale = Mathf.Clamp(height / expectedHeight, 0.0f, 1.0f);

		for (int i = 0; i < numChildren; i++)
		{
			var child = ListRoot.GetChild(i).GetComponent<MapListItem>();
			child.SetListElementSize(scale);
		}
	}
}
