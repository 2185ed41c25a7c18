/*
 * Shows a badge with the number of possible hires, checked on enable and on every frame. The badge
 * hides at zero, and the number text is rewritten only when the count changes.
 */
using UnityEngine;
using TMPro;

public class LabourMarketTabNotification : MonoBehaviour
{
	[SerializeField]
	private GameObject Notification;

	[SerializeField]
	private TextMeshProUGUI NotificationNumber;

	private int previousNumHires;

	private void OnEnable()
	{
		UpdateNotification();
	}

	private void Update()
	{
		UpdateNotification();
	}

	private void UpdateNotification()
	{
		int numHires = GameManager.State.Employees.Candidates.NumPossibleHires;
		bool showNotification = numHires > 0;
		Notification.SetActive(showNotification);
		if (showNotification
			&& numHires != previousNumHires)
		{
			previousNumHires = numHires;
			NotificationNumber.text = numHires.ToString();
		}
	}
}
