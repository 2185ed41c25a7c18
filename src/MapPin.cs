/*
 * A clickable map marker for one assignment: Initialize colours it, places it at the assignment's
 * map position and, for a crime, starts its sound; each frame it refreshes the timer text and the
 * critical animation and, once officers are sent or the call times out, plays its exit and
 * destroys itself a second later. Hovering mirrors selection onto the linked call list item, so
 * SetCallListItem must be called before the pointer can reach the pin.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class MapPin : NoFocusButton, IPointerEnterHandler, IPointerExitHandler
{
	private static int EndingParameter = Animator.StringToHash("Ending");
	private static int ExitParameter = Animator.StringToHash("Exit");

	[SerializeField] private Graphic Background;
	[SerializeField] private TMPro.TextMeshProUGUI TimeText;

	private Assignment call;
	private TimedAssignment timedCall;
	private CallListItem callListItem;
	private Animator animator;

	/// <summary>
	/// Starts at 1.0, above the 0.2 second threshold, so the UpdateInfo call in Initialize
	/// refreshes at once instead of waiting.
	/// </summary>
	private float timeSinceUpdate = 1.0f;

	private bool removing = false;

	public void OnPointerEnter(PointerEventData eventData)
	{
		callListItem.GetComponent<Button>().OnSelect(null);
	}

	public void OnPointerExit(PointerEventData eventData)
	{
		callListItem.GetComponent<Button>().OnDeselect(null);
	}

	public void Initialize(Assignment call)
	{
		this.call = call;
		
		if (Background != null)
		{
			Background.color = call.Color;
		}

		timedCall = call as TimedAssignment;

		GetComponent<RectTransform>().anchoredPosition = MapRoutePlanner.GetPositionOnMap2D(call.Location.Position);

		UpdateInfo();

		if (call is Crime)
		{
			MapSoundManager.OnCrimeInProgress(call as Crime);
		}
	}

	public void SetCallListItem(CallListItem callListItem)
	{
		this.callListItem = callListItem;
	}

	public void Select()
	{
		GetComponent<Button>().OnSelect(null);
	}

	protected override void OnClick()
	{
		// The pin stays clickable during its one-second exit animation, so clicks are ignored once
		// removal has started.
		if (removing)
		{
			return;
		}

		if (call.IsCallFinished)
		{
			return;
		}

		Map.ShowDispatchWindow(call);
	}

	protected override void Awake()
	{
		base.Awake();

		animator = GetComponent<Animator>();
	}

	private void Update()
	{
		UpdateInfo();

		RemoveIfNeeded();
	}

	private void UpdateInfo()
	{
		timeSinceUpdate += Time.deltaTime;

		if (timeSinceUpdate < 0.2f)
		{
			return;
		}

		timeSinceUpdate = 0.0f;

		if (timedCall != null)
		{
			if (Background != null)
			{
				Background.color = call.Color;
			}

			TimeText.text = timedCall.RemainingTimeText;
			TimeText.color = call.TextColor;
		}

		// Uses the animator fetched in Awake, so Initialize relies on Awake having run first.
		animator.SetBool(EndingParameter, call.IsCritical);
	}

	private void RemoveIfNeeded()
	{
		if (removing)
		{
			return;
		}

		if (call.OfficersSent || call.TimedOut)
		{
			removing = true;
			GetComponent<Animator>().SetBool(ExitParameter, true);
			Destroy(gameObject, 1.0f);
		}
	}
}
