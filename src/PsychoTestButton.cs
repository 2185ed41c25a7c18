/*
 * Answer button for a test list. Initialize stores the index, text and callback and plays Enter. A
 * click passes the button to the callback, plays Select and hides every sibling PsychoTestButton.
 */
using TMPro;
using UnityEngine;
using System;

public class PsychoTestButton : ListUIItem
{
	[SerializeField]
	private TextMeshProUGUI Text;

	[SerializeField]
	private Animator Animator;

	private Action<PsychoTestButton> callback;

	public int AnswerIndex { get; private set; }

	public void Initialize(int index, string answer, Action<PsychoTestButton> callback)
	{
		this.callback = callback;
		AnswerIndex = index;
		Text.text = answer;
		Enter();
	}

	private void Enter()
	{
		Animator.SetTrigger("Enter");
	}

	public void Exit()
	{
		Animator.SetTrigger("Exit");
	}

	protected override void OnClick()
	{
		callback(this);
		Animator.SetTrigger("Select");
		// GetComponentsInChildren on the parent also returns this button, hence the check below.
		foreach (PsychoTestButton item in transform.parent.GetComponentsInChildren<PsychoTestButton>())
		{
			if (item != this)
			{
				item.Animator.SetTrigger("Hide");
			}
		}
	}
}
