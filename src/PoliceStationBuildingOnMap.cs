/*
 * Map building for the police station, available once the station has been introduced; clicking it
 * opens the station window, which is preloaded on `Enable`. Every frame it shows a badge with the
 * number of possible hires while that number is above zero and the building is interactable.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class PoliceStationBuildingOnMap : ClickableBuildingSingleton<PoliceStationBuildingOnMap>
{
	[SerializeField]
	private Animator Notification;
	[SerializeField]
	private TextMeshProUGUI Number;

	private int previousNumHires;
	private static int IsVisibleHash = Animator.StringToHash("IsVisible");

	protected override bool IsAvailable
	{
		get
		{
			return GameManager.State.Employees.IsPoliceStationIntroduced;
		}
	}

	public override void Enable()
	{
		base.Enable();
		PoliceStationWindow.PreloadWindow();
	}

	protected override void OnClick()
	{
		PoliceStationWindow.Instance.Open();
	}

	private void Update()
	{
		UpdateNotification();
	}

	private void UpdateNotification()
	{
		int numHires = GameManager.State.Employees.Candidates.NumPossibleHires;
		bool visible = numHires > 0;
		Notification.SetBool(IsVisibleHash, visible && Interactable);
		// The text is rewritten only when the count changes. When it drops to 0, the badge hides
		// and keeps its last number.
		if (visible && numHires != previousNumHires)
		{
			previousNumHires = numHires;
			Number.text = numHires.ToString();
		}
	}
}
