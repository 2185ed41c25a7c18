/*
 * Shows one line of story text in a bubble, cross-fading when text is already visible.
 * Non-narrating fields bold the speaker name and upper-case it.
 */
using UnityEngine;
using System;
using TMPro;

public class StoryTextField : BaseStoryElement
{
	[SerializeField]
	private TextMeshProUGUI Text;

	[SerializeField]
	private bool IsNarrating = true;

	private char[] separators = new char[] { ':' };

	public void Show(string text)
	{
		gameObject.SetActive(true);
		if (this.IsVisible)
		{
			// The new text is swapped in only after the hide completes, so the old line never
			// changes while visible.
			HideContent(() =>
			{
				this.UpdateText(text);
				this.ShowContent(null);
			});
		}
		else
		{
			this.UpdateText(text);
			base.Show(null);
		}
	}

	private void UpdateText(string text)
	{
		if (!IsNarrating)
		{
			// Splits at the first colon only, so "guard: wait: stop" becomes "<b>GUARD:</b> wait:
			// stop".
			var splitting = text.Split(separators, 2);
			if (splitting.Length < 2)
			{
				Debug.LogWarning("A non narrating dialog doesn't have the name of the speaking character.");
				Text.text = "!!! A non narrating dialog doesn't have the name of the speaking character !!!";
				return;
			}
			text = string.Format("<b>{0}:</b>{1}", splitting[0].ToUpper(), splitting[1]);
		}
		Text.text = text;
	}

	/// <summary>
	/// Fills the field from children when the component is reset in the editor.
	/// </summary>
	protected override void Reset()
	{
		Text = GetComponentInChildren<TextMeshProUGUI>();
	}
}
