/*
 * Opens the SWAT upgrade picker; once an upgrade is chosen, it disables all item buttons and
 * closes after one second.
 */
using UnityEngine;
using UnityEngine.UI;

public class SwatUpgradeWindow : BaseWindowSingleton<SwatUpgradeWindow>
{

    public override void Open()
    {
        base.Open();
    }

    public void OnUpgradeSelected()
    {
        foreach(var button in transform.GetComponentsInChildren<SwatUpgradeItem>())
        {
            button.GetComponent<Button>().interactable = false;
        }

        Invoke("Close", 1);
    }

}
