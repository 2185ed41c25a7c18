/*
 * Press-conference answer button that plays its Enter animation on Initialize while showing the
 * short answer. A click reports AnswerIndex to the camera flashes and the press conference screen,
 * plays Select, and hides every sibling answer button.
 */
using TMPro;
using UnityEngine;

public class PCAnswerButton : ListUIItem
{
	[SerializeField]
	private TextMeshProUGUI Text;

	private string fullAnswer;

	public int AnswerIndex { get; private set; }

	public void Initialize(int index, string shortAnswer, string fullAnswer)
	{
		AnswerIndex = index;
		Text.text = shortAnswer;
		this.fullAnswer = fullAnswer;
		Enter();
	}

	private void Enter()
	{
		GetComponent<Animator>().SetTrigger("Enter");
	}

	public void Exit()
	{
		GetComponent<Animator>().SetTrigger("Exit");
	}

	/// <summary>
	/// Nothing in this class calls this, so the switch to the long answer waits for a call from
	/// outside.
	/// </summary>
	public void OnChangeTextToLongAnswer()
	{
		Text.text = fullAnswer;
	}

	protected override void OnClick()
	{
		CameraFlashes.OnAnswerSelected();
		PressConferenceScreen.OnAnswerSelected(AnswerIndex);
		GetComponent<Animator>().SetTrigger("Select");
		foreach (PCAnswerButton item in transform.parent.GetComponentsInChildren<PCAnswerButton>())
		{
			if (item != this)
			{
				item.GetComponent<Animator>().SetTrigger("Hide");
			}
		}
	}
}
