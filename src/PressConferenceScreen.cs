using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Runs the press conference and the hearing scenes: each question is asked in turn with its
/// answers as buttons, the chosen answer is applied, and after the last one the day goes on. A
/// three-hour conference leads to the shift; a whole-day conference or a hearing ends the day. A
/// hearing where Jack takes the blame ends the game.
/// </summary>
public class PressConferenceScreen : MonoBehaviour
{
	private const string AnswerButtonPath = "Prefabs/PCAnswerButton";

	[SerializeField]
	private TextMeshProUGUI Question;

	[SerializeField]
	private Transform AnswersRoot;

	[SerializeField]
	private Image AnswerIconTemplate;

	[SerializeField]
	private float AnswerTime = 3f;

	[SerializeField]
	private GameOverWindow GameOverWindowPrefab;

	private static PressConferenceScreen instance;

	private int selectedAnswer = -1;

	/// <summary>
	/// Called by the answer button that was clicked; only the first answer to a question counts.
	/// </summary>
	public static void OnAnswerSelected(int answerIndex)
	{
		if (instance == null)
		{
			Debug.LogError("PressConferenceScreen not initialized yet.");
			return;
		}

		if (instance.selectedAnswer < 0)
		{
			instance.selectedAnswer = answerIndex;
		}
	}

	private void Awake()
	{
		instance = this;
		AnswerIconTemplate.gameObject.SetActive(false);
	}

	private void OnDestroy()
	{
		instance = null;
	}

	private IEnumerator Start()
	{
		PCAnswerButton answerPrefab = Resources.Load<PCAnswerButton>(AnswerButtonPath);

		// The press conference takes the day before a hearing, as in DayStartScreen.
		if (GameManager.State.PressConference.HasPressConference)
		{
			foreach (ConferenceQuestion question in GameManager.State.PressConference.Questions)
			{
				List<PCAnswerButton> buttons = new List<PCAnswerButton>();
				Question.text = question.Question;
				for (int i = 0; i < question.NumAnswers; i++)
				{
					buttons.Add(AddAnswer(answerPrefab, i, question.GetShortAnswer(i), question.GetFullAnswer(i)));
				}

				yield return WaitForAnswer();
				question.OnAnswerSelected(selectedAnswer);
				yield return RemoveAnswers(buttons);
			}

			if (GameManager.State.PressConference.Duration == PressConferenceDurations.ThreeHours)
			{
				GameLevelManager.LoadLevel("ShiftStart");
			}
			else
			{
				GameLevelManager.LoadLevel("DayStart", true, GameManager.EndTheDay);
			}
		}
		else
		{
			bool jackBlamed = false;
			foreach (HearingQuestion question in GameManager.State.SpecialEvents.Hearing.Questions)
			{
				List<PCAnswerButton> buttons = new List<PCAnswerButton>();
				Question.text = question.Question;
				for (int i = 0; i < question.NumAnswers; i++)
				{
					PCAnswerButton button = AddAnswer(answerPrefab, i, question.GetShortAnswer(i), question.GetFullAnswer(i));
					TotemIcons icon;
					button.IsInteractable = question.GetAnswerIcon(i, out icon);
					if (icon != TotemIcons.None)
					{
						Image iconImage = Instantiate(AnswerIconTemplate.gameObject).GetComponent<Image>();
						iconImage.transform.SetParent(button.transform);
						iconImage.transform.localScale = Vector3.one;
						iconImage.sprite = icon.GetSprite();
						iconImage.gameObject.SetActive(true);
					}
					buttons.Add(button);
				}

				yield return WaitForAnswer();
				question.OnAnswerSelected(selectedAnswer);
				jackBlamed |= question.BlamesJack;
				yield return RemoveAnswers(buttons);
			}

			if (jackBlamed)
			{
				GameOverWindow window = Instantiate(GameOverWindowPrefab);
				window.transform.SetParent(transform);
				window.transform.localScale = Vector3.one;
				window.Show(TextDatabase.GetLocalizedText("HearingJackBlamedMessage"), true);
			}
			else
			{
				GameLevelManager.LoadLevel("DayStart", true, GameManager.EndTheDay);
			}
		}
	}

	private PCAnswerButton AddAnswer(PCAnswerButton prefab, int index, string shortAnswer, string fullAnswer)
	{
		PCAnswerButton button = Instantiate(prefab.gameObject).GetComponent<PCAnswerButton>();
		button.transform.SetParent(AnswersRoot);
		button.transform.localScale = Vector3.one;
		button.Initialize(index, shortAnswer, fullAnswer);
		return button;
	}

	private IEnumerator WaitForAnswer()
	{
		selectedAnswer = -1;
		yield return new WaitWhile(() => selectedAnswer < 0);
	}

	/// <summary>
	/// The chosen answer stays on screen for AnswerTime, then leaves with the others.
	/// </summary>
	private IEnumerator RemoveAnswers(List<PCAnswerButton> buttons)
	{
		yield return new WaitForSeconds(AnswerTime);
		buttons[selectedAnswer].Exit();
		yield return new WaitForSeconds(1f);
		foreach (PCAnswerButton button in buttons)
		{
			Destroy(button.gameObject);
		}
	}
}
