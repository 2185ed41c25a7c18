/*
 * Wraps a crime with a three-answer text choice. Run opens the quest window, stores the chosen
 * answer and then calls back. ModifySRM shifts a min/max range by that stored answer, so it
 * belongs after the callback.
 */
using System;
using SVGImporter;
using UnityEngine;

public class TextQuest
{
	private Crime crime;
	private TextQuestData data;
	private TextQuestAnswers answer;

	public TextQuest(Crime crime, TextQuestData data)
	{
		this.crime = crime;
		this.data = data;
		VectorImage = TextQuestDatabase.GetQuestVectorImage(Id);
		Image = TextQuestDatabase.GetQuestImage(Id);
	}

	public string Id { get { return data.Id; } }
	public string Title { get { return crime.Title; } }
	public Location Location { get { return crime.Location; } }
	public string Description { get { return TextDatabase.GetLocalizedText(Id + "_DESC"); } }
	public Sprite Image { get; private set; }
	public SVGAsset VectorImage { get; private set; }

	public string GetAnswerText(TextQuestAnswers option)
	{
		switch (option)
		{
			case TextQuestAnswers.Right:
				return TextDatabase.GetLocalizedText(Id + "_RIGHT");
			case TextQuestAnswers.Neutral:
				return TextDatabase.GetLocalizedText(Id + "_NEUTRAL");
			case TextQuestAnswers.Wrong:
				return TextDatabase.GetLocalizedText(Id + "_WRONG");
			default:
				// Any value other than the three answers throws.
				throw new ApplicationException("Invalid text quest answer " + option);
		}
	}

	public void Run(Action callback)
	{
		BaseWindowSingleton<TextQuestWindow>.Instance.Show(this, result =>
		{
			answer = result;
			callback();
		});
	}

	public void ModifySRM(ref float min, ref float max)
	{
		switch (answer)
		{
			case TextQuestAnswers.Right:
				// Right raises the maximum, Wrong lowers the minimum and Neutral leaves both
				// alone. With min 10, max 20 and a right-choice change of 5, the range becomes 10
				// to 25.
				max += GameParametersDatabase.Instance.TextQuestRightChoiceSRMChangePercent;
				break;
			case TextQuestAnswers.Neutral:
				break;
			case TextQuestAnswers.Wrong:
				min -= GameParametersDatabase.Instance.TextQuestWrongChoiceSRMChangePercent;
				break;
			default:
				throw new ApplicationException("Invalid answer: " + answer);
		}
	}
}
