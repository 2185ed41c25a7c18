/*
 * Shows the name and logo of an eliminated gang and runs the supplied callback when the window
 * closes.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class GangEliminatedWindow : BaseWindowSingleton<GangEliminatedWindow>
{
    [SerializeField] private TextMeshProUGUI Title;
    [SerializeField] private Image GangLogo;

    private Action callback;

    public void Show(Gang gang, Action callback)
    {
        this.callback = callback;

        Open();
        
        Title.text = gang.Name;
        GangLogo.sprite = gang.Logo;
    }

    protected override void OnClose()
    {
        var call = callback;

        if (call != null)
        {
            // The field is cleared before the call, so a second close does not run the callback
            // again.
            callback = null;
            call();
        }
    }
}
