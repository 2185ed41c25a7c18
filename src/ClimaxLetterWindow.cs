/*
 * Overlay window that shows a letter's message and sender over a blurred screen. The callback
 * passed to Show is stored and invoked when the window closes.
 */
using System;
using TMPro;
using UnityEngine;

public class ClimaxLetterWindow : BaseWindowSingleton<ClimaxLetterWindow>, IOverlayWindow
{
    [SerializeField]
    TextMeshProUGUI Message;
    [SerializeField]
    TextMeshProUGUI Sender;

    public ScreenBlurEffect ScreenBlurEffect { get; set; }

    Action callback;

    public void Show(string message, string sender, Action callback)
    {
        this.callback = callback;

        Message.text = message;
        Sender.text = sender;

        // ScreenBlurEffect has no value of its own, so it must be assigned before Show is called.
        ScreenBlurEffect.IsBlurred = true;

        Open();
    }

    protected override void OnClose()
    {
        if (callback != null)
            callback();
    }
}
