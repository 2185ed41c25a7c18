/*
 * City hall entry, unknown until city hall is introduced. It sets only that flag and opens the
 * requests window on click.
 */
using UnityEngine;

public class AffairsWindowCityHallButton : AffairsButtonBase
{
    protected override void CheckStatus()
    {
        IsUnknown = !GameManager.State.CityHall.IsIntroduced;
    }

    protected override void OnClick()
    {
        BaseWindowSingleton<CityHallRequestsWindow>.Instance.Open();
    }
}
