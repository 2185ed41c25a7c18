/*
 * Labour union entry: unknown while unavailable and missed after a refused quest, with no defeated
 * state set here. Clicking it opens its services window.
 */
using UnityEngine;

public class AffairsWindowLabourUnionButton : AffairsButtonBase
{
    protected override void CheckStatus()
    {
        IsUnknown = !GameManager.State.LabourUnion.IsAvailable;
        IsMissed = GameManager.State.LabourUnion.RefusedQuest;
    }

    protected override void OnClick()
    {
        BaseWindowSingleton<LabourUnionServicesWindow>.Instance.Open();
    }
}
