/*
 * Dispatch window for a climax assignment. It shows the assignment's portrait and name, enables
 * only as many detective slots as the assignment allows, and shows the detective card list on
 * open. Closing waits for the card list to finish hiding before the base close runs.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ClimaxDispatchWindow : DispatchWindowSingletone<ClimaxDispatchWindow>
{
    [SerializeField, Space(20f)]
    Image Portrait;
    [SerializeField]
    TextMeshProUGUI Name;
    [SerializeField]
    DetectiveCardList CardList;

    public override bool UsesDetectiveCardList
    {
        get
        {
            return true;
        }
    }

    protected override void OnInitialize(Assignment assignment)
    {
        // The assignment passed in is expected to be a ClimaxAssignment; any other type casts to
        // null here.
        var climax = assignment as ClimaxAssignment;

        Portrait.sprite = climax.Portrait;
        Name.text = climax.Name;

        for (int i = 0; i < Slots.Length; i++)
        {
            // Example: NumDetectives 2 with four slots enables slots 0 and 1 and disables slots 2
            // and 3.
            Slots[i].SlotEnabled = i < climax.NumDetectives;
        }
    }

    protected override void OnOpen()
    {
        CardList.Show();
    }

    public override void Close()
    {
        CardList.Hide(() => base.Close());
    }
}
