/*
 * A dispatch window for mafia war calls that shows the sender and enables only as many officer
 * slots as the assignment needs.
 */
using TMPro;
using UnityEngine;

public class MafiaWarsDispatchWindow : DispatchWindowSingletone<MafiaWarsDispatchWindow>
{
    [SerializeField]
    private TextMeshProUGUI Sender;

    protected override void OnInitialize(Assignment assignment)
    {
        var mafiaWarsAssignment = assignment as MafiaWarsAssignment;
        Sender.text = mafiaWarsAssignment.Sender;

        // Slots beyond NumNeededCops are hidden; for example, 2 needed cops leaves slots 0 and 1
        // active.
        for (var i = 0; i < Slots.Length; i++)
            Slots[i].gameObject.SetActive(i < mafiaWarsAssignment.NumNeededCops);
    }
}
