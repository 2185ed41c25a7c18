using System.Collections.Generic;
using System.Globalization;
using TMPro;
using UnityEngine;

/// <summary>
/// One day group of the backlog: the day's date and its messages, newest first. A message already
/// shown is not added again, since the tab refills its groups each time it is enabled.
/// </summary>
public class BacklogDayItem : MonoBehaviour
{
	[SerializeField]
	private TextMeshProUGUI Date;

	[SerializeField]
	private BacklogMessageItem MessageTemplate;

	[SerializeField]
	private Transform List;

	private List<int> messageIds = new List<int>();

	public int Day { get; private set; }

	public void Initialize(int day)
	{
		Day = day;
		Date.text = TextDatabase.GetLocalizedText("Day") + " " + day + " (" + GameParametersDatabase.Instance.StartingDate.AddDays(day - 1).ToString("MMMM d, dddd", CultureInfo.CurrentCulture) + ")";
	}

	public void AddMessage(BacklogMessage message)
	{
		if (messageIds.Contains(message.Id))
		{
			return;
		}

		// Ids grow with time, so the message goes above every older one.
		int index = 0;
		while (index < messageIds.Count && messageIds[index] > message.Id)
		{
			index++;
		}
		messageIds.Insert(index, message.Id);

		BacklogMessageItem item = Instantiate(MessageTemplate.gameObject).GetComponent<BacklogMessageItem>();
		item.transform.SetParent(List);
		item.transform.localScale = new Vector3(1, 1, 1);
		item.transform.SetSiblingIndex(index);
		item.Initialie(message);
	}
}
