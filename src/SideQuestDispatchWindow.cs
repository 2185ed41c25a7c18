/*
 * Configures the dispatch window for a side quest: how many cop slots are usable, and the quest
 * portrait.
 */
using UnityEngine;
using UnityEngine.UI;

public class SideQuestDispatchWindow : DispatchWindowSingletone<SideQuestDispatchWindow>
{
    [SerializeField]
    Image Portrait;

    protected override void OnInitialize(Assignment assignment)
    {
        SideQuest sideQuest = assignment as SideQuest;
        for (int i = 0; i < Slots.Length; i++)
        {
            // With NumCops 2, slots 0 and 1 are enabled and the rest are disabled.
            Slots[i].SlotEnabled = i < sideQuest.NumCops;
        }
        Portrait.sprite = sideQuest.Portrait;
    }
}
