/*
 * An overlay message window with a title, a message and a sprite loaded from Resources. It blurs
 * the screen while open and runs the supplied callback when it closes.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class GangInterrogationMessageWindow : BaseWindowSingleton<GangInterrogationMessageWindow>, IOverlayWindow
{
    [SerializeField] private TextMeshProUGUI Title;
    [SerializeField] private TextMeshProUGUI Message;
    [SerializeField] private Image Image;

    private Action callback;

    public ScreenBlurEffect ScreenBlurEffect { get; set; }

    public void Show(string title, string message, string imagePath, Action callback)
    {
        this.callback = callback;

        Title.text = title;
        Message.text = message;
        // Resources.Load returns null when no sprite exists at the path, which leaves the image
        // with no sprite.
        Image.sprite = Resources.Load<Sprite>(imagePath);

        ScreenBlurEffect.IsBlurred = true;

        Open();
    }

    protected override void OnClose()
    {
        // The callback runs before the blur is removed and before the base close logic.
        callback();
        callback = null;

        ScreenBlurEffect.IsBlurred = false;

        base.OnClose();
    }
}
