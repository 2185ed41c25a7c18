/*
 * Church entry: unknown while the church is unavailable, missed after a refused quest and defeated
 * once eliminated. Clicking it opens the church services window.
 */
using UnityEngine;

public class AffairsWindowChurchButton : AffairsButtonBase
{
    protected override void CheckStatus()
    {
        IsUnknown = !GameManager.State.Church.IsAvailable;
        IsMissed = GameManager.State.Church.RefusedQuest;
        IsDefeated = GameManager.State.Church.IsEliminated;
    }

    protected override void OnClick()
    {
        BaseWindowSingleton<ChurchServicesWindow>.Instance.Open();
    }
}
