/*
 * Dispatch window for a Riot that enables only the slots the riot calls for and asks for
 * confirmation before closing unsent.
 */
using UnityEngine;

public class RiotDispatchWindow : DispatchWindowSingletone<RiotDispatchWindow>
{
    protected override void OnInitialize(Assignment assignment)
    {
        var mob = assignment as Riot;

        // With 4 slots and NumNeededCops 2, only slots 0 and 1 are enabled.
        for (int i = 0; i < Slots.Length; i++)
            Slots[i].SlotEnabled = (i < mob.NumNeededCops);

        SwatSlot.SlotEnabled = mob.ShouldSendSwat;
        PaddyWagonSlot.SlotEnabled = mob.ShouldSendPaddyWagon;
    }

    public override void Close()
    {
        if (!Sent)
        {
            // The window closes only if the player accepts; declining leaves it open.
            BaseWindowSingleton<ConfirmationWindow>.Instance.Show(TextDatabase.GetLocalizedText("SpecialEventNotSendCopsMessage"), (accepted) =>
            {
                if (accepted)
                {
                    base.Close();
                }
            });
        }
        else
        {
            base.Close();
        }
    }
}
