/*
 * Affairs entry for Atticus. It is unknown until Atticus is available and disabled once defeated
 * or after its quest was refused. Clicking it opens the Atticus services window.
 */
using UnityEngine;

public class AffairsWindowAtticusCorpButton : AffairsButtonBase
{
    protected override void CheckStatus()
    {
        var atticus = GameManager.State.Atticus;
        IsUnknown = !atticus.IsAvailable;
        IsDefeated = atticus.IsDefeated;
        IsMissed = atticus.RefusedQuest;
    }

    protected override void OnClick()
    {
        BaseWindowSingleton<AtticusServicesWindow>.Instance.Open();
    }
}
