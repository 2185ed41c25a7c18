/*
 * Lists a special event's totem buttons and closes itself one second after a purchase.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class TotemShopWindow : BaseWindowSingleton<TotemShopWindow>
{
    [SerializeField]
    private Image AdvisorPortrait;
    [SerializeField]
    private TextMeshProUGUI Name;
    [SerializeField]
    private TextMeshProUGUI Message;

    public void Show(SpecialEvent e)
    {
        // Re-enables buttons locked by an earlier purchase before Initialize, so each totem's
        // affordability check has the final say.
        var buttons = GetComponentsInChildren<Button>();
        foreach (var b in buttons)
            b.interactable = true;

        Open();

        Message.text = e.AdvisorMessage;

        var items = GetComponentsInChildren<TotemButton>();
        foreach (var t in items)
            t.Initialize(e);
    }

    public void OnTotemBought()
    {
        var buttons = GetComponentsInChildren<Button>();
        foreach (var b in buttons)
            b.interactable = false;

        // All buttons stay locked during the delay, which runs in scaled game time.
        Invoke("Close", 1f);
    }
}
