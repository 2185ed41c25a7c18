/*
 * Shows a one-button tutorial message, optionally over a dark backdrop, and runs the given
 * callback once after the window closes.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class DeputyGenericTutorialWindow : BaseWindowSingleton<DeputyGenericTutorialWindow>
{
    [SerializeField]
    private TextMeshProUGUI Message;

    [SerializeField]
    private Image DarkScreen;

    private System.Action callback;

    public void Show(string message, bool showDarkScreen, Action callback)
    {
        Message.text = message;
        DarkScreen.enabled = showDarkScreen;
        this.callback = callback;
        Open();
    }

    protected override void OnClose()
    {
        base.OnClose();
        // Cleared before invoking so a callback that calls Show again keeps its new callback.
        var thisCallback = callback;
        callback = null;
        if (thisCallback != null)
        {
            thisCallback();
        }
    }
}
