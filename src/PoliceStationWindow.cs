/*
 * Opens the police station window and switches it straight to the labour market tab.
 */
using UnityEngine;

public class PoliceStationWindow : BaseWindowSingleton<PoliceStationWindow>
{
    [SerializeField]
    private UITab LabourMarketTab;

    public void ShowLabourMarket()
    {
        Open();
        LabourMarketTab.ActivateTab();
    }
}
