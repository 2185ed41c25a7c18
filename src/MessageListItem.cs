/*
 * A message card in the map list that shows a title and text and, when clicked, plays its exit
 * animation, runs its click callback and raises OnClicked, then destroys itself a second later.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class MessageListItem : MapListItem
{
	private static int NotifyParameter = Animator.StringToHash("Notify");
	private static int ExitParameter = Animator.StringToHash("Exit");

	[SerializeField] private Image TitleBackground;
	[SerializeField] private TMPro.TextMeshProUGUI TitleText;
	[SerializeField] private TMPro.TextMeshProUGUI MessageText;

	private Action clickCallback;
	private Animator animator;

	public string Title
	{
		get; private set;
	}

	public string Message
	{
		get; private set;
	}

	public event MessageItemDelegate OnClicked;

	public void Initialize(string title, string message, Action clickCallback)
	{
		Title = title;
		Message = message;
		TitleText.text = title;
		MessageText.text = message;

		this.clickCallback = clickCallback;
	}

	public void PlayNotify()
	{
		animator.SetTrigger(NotifyParameter);
	}

	protected override void OnClick()
	{
		animator.SetBool(ExitParameter, true);
		if (clickCallback != null)
		{
			clickCallback();
		}
		// Cleared after the first call so the callback runs at most once, even if the card is
		// clicked again before it is destroyed.
		clickCallback = null;
		if (OnClicked != null)
		{
			OnClicked();
		}

		Destroy(gameObject, 1.0f);
	}

	protected override void Awake()
	{
		base.Awake();

		animator = GetComponent<Animator>();
	}
}
