/*
 * Plays a scene's subtitles against a running clock, showing each line in the bubble its data
 * names. Lines are taken in list order, and a line without an end time stays until the next line.
 */
using System.Collections.Generic;
using UnityEngine;

public class SubtitlePlayer : MonoBehaviour
{
	[SerializeField]
	private StoryTextField[] TextFields;

	private List<StorySceneData> data;
	private StorySceneData currentItem;
	/// <summary>
	/// -1 means no line of the loaded scene has been shown yet.
	/// </summary>
	private int currentIndex = -1;

	public void Initialize(string id)
	{
		data = StorySceneDatabase.Instance.GetSceneData(id);
		currentIndex = -1;

		foreach (var field in TextFields)
		{
			field.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Advances at most one line per call, so a large jump in time catches up over several calls.
	/// </summary>
	public void UpdateSubtitles(float time)
	{
		UpdateCurrentItem(time);

		if (currentIndex >= data.Count - 1)
		{
			return;
		}

		var newItem = data[currentIndex + 1];

		if (newItem.StartTime <= time)
		{
			++currentIndex;
			ShowNewItem(newItem);
		}
	}

	private void UpdateCurrentItem(float time)
	{
		if (currentItem == null)
		{
			return;
		}
		// An end time of zero or less leaves the line visible.
		if (currentItem.EndTime > 0f && currentItem.EndTime <= time)
		{
			// BubbleIndex counts from 1, so index 1 is the first text field.
			TextFields[currentItem.BubbleIndex - 1].Hide(null);
		}
	}

	private void ShowNewItem(StorySceneData item)
	{
		if (currentItem != null)
		{
			TextFields[currentItem.BubbleIndex - 1].Hide(null);
		}
		TextFields[item.BubbleIndex - 1].Show(TextDatabase.GetLocalizedText(item.Id + "_TEXT"));
		currentItem = item;
	}
}
