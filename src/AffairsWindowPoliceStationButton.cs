/*
 * Police station entry, unknown until the police station is introduced. Clicking it opens the
 * police station window.
 */
using UnityEngine;

public class AffairsWindowPoliceStationButton : AffairsButtonBase
{
    protected override void CheckStatus()
    {
        IsUnknown = !GameManager.State.Employees.IsPoliceStationIntroduced;
    }

    protected override void OnClick()
    {
        BaseWindowSingleton<PoliceStationWindow>.Instance.Open();
    }
}
