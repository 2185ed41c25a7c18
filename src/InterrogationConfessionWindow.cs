using System;
using TMPro;
using UnityEngine;

/// <summary>
/// Shows the interrogated gang member's confession; the callback runs once, when it closes.
/// </summary>
public class InterrogationConfessionWindow : BaseWindowSingleton<InterrogationConfessionWindow>
{
    [SerializeField] private TextMeshProUGUI Confession;

    private Action callback;

    public void Show(string confession, Action callback)
    {
        this.callback = callback;

        Confession.text = confession;

        Open();
    }

    protected override void OnClose()
    {
        base.OnClose();

        if (callback != null)
        {
            var temp = callback;
            callback = null;
            temp();
        }
    }
}
