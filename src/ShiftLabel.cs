/*
 * Shows the current shift's text and the date as month name and day, filled in Awake and again on
 * each UpdateText call.
 */
using UnityEngine;

public class ShiftLabel : MonoBehaviour
{
	[SerializeField] private TMPro.TextMeshProUGUI Text;
	[SerializeField] private TMPro.TextMeshProUGUI Date;

	private void Awake()
	{
		UpdateText();
	}

	public void UpdateText()
	{
		Text.text = GameManager.State.Shift.GetText();
		Date.text = GameManager.State.Date.ToString("MMMM d");
	}
}
