/*
 * Drives one call card in the call list. The card shows the call's title, its place, and its
 * remaining time when it is a timed assignment. It refreshes its colours and time at most every
 * 0.2 seconds. When the call gets officers or times out, it plays an exit animation and destroys
 * itself after a second. Select and deselect are passed on to the linked map pin's button, and a
 * click opens the dispatch window for a call that is still open.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class CallListItem : MapListItem
{
	[SerializeField]
	private Image TitleBackground;
	[SerializeField]
	private TextMeshProUGUI TitleText;
	[SerializeField]
	private TextMeshProUGUI TimeText;
	[SerializeField]
	private TextMeshProUGUI PlaceText;

	private Assignment call;
	private TimedAssignment timedCall;
	private MapPin pin;
	private bool removing;

	private static int ExitParameter = Animator.StringToHash("Exit");

	private Animator animator;
	/// <summary>
	/// Starts at 1 so that the first `UpdateInfo` call, made from `Initialize`, refreshes at once
	/// instead of waiting 0.2 seconds.
	/// </summary>
	private float timeSinceUpdate = 1f;

	public void Initialize(Assignment call)
	{
		this.call = call;
		this.timedCall = call as TimedAssignment;
		// Calls that are not `TimedAssignment` hide the time text, and `UpdateInfo` never writes
		// to it.
		TimeText.gameObject.SetActive(timedCall != null);
		TitleText.text = call.Title;
		PlaceText.text = call.Location.Name;
		UpdateInfo();
	}

	public void SetPin(MapPin pin)
	{
		this.pin = pin;
	}

	private void Update()
	{
		UpdateInfo();
		RemoveIfNeeded();
	}

	private void RemoveIfNeeded()
	{
		// The flag makes the exit animation and the delayed `Destroy` happen only once per card.
		if (removing)
		{
			return;
		}

		if (call.OfficersSent || call.TimedOut)
		{
			removing = true;
			animator.SetBool(ExitParameter, true);
			Destroy(this.gameObject, 1f);
		}
	}


	private void UpdateInfo()
	{
		timeSinceUpdate += Time.deltaTime;
		if (timeSinceUpdate < 0.2f)
		{
			return;
		}
		timeSinceUpdate = 0f;
		TitleBackground.color = call.Color;
		TitleText.color = call.TextColor;
		if (timedCall != null)
		{
			TimeText.text = timedCall.RemainingTimeText;
			TimeText.color = timedCall.TextColor;
		}
		
	}

	protected override void OnSelect()
	{
		// Forwards selection to the pin's button so that the pin highlights together with the
		// card.
		pin.GetComponent<Button>().OnSelect(null);
	}

	protected override void OnDeselect()
	{
		pin.GetComponent<Button>().OnDeselect(null);
	}

	protected override void OnClick()
	{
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
		// `Awake` runs during `Instantiate`, so the animator is set before `CallList` calls
		// `Initialize`.
		animator = GetComponent<Animator>();
	}
}
