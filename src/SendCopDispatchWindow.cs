/*
 * Fills the dispatch window for a send-cop assignment with its sender and the right number of
 * officer slots.
 */
using UnityEngine;
using UnityEngine.UI;

public class SendCopDispatchWindow : DispatchWindowSingletone<SendCopDispatchWindow>
{
	[SerializeField] private TMPro.TextMeshProUGUI From;

	protected override void OnInitialize(Assignment assignment)
	{
		var call = assignment as SendCopAssignment;
		From.text = call.From;
		for (int i = 0; i < Slots.Length; i++)
		{
			// Only slots below the needed count show: 2 cops needed with 4 slots leaves slots 0
			// and 1 visible.
			Slots[i].gameObject.SetActive(i < call.NumNeededCops);
		}
	}
}
