/*
 * Shows one shopping item's image and text, and runs the callback given to Show once, when the
 * window closes.
 */
using TMPro;
using SVGImporter;
using System;
using UnityEngine;

public class ShoppingItemMessageWindow : BaseWindow
{
    [SerializeField]
    TextMeshProUGUI Message;
    [SerializeField]
    SVGImage Image;

    Action callback;

    public void Show(SVGAsset image, string message, Action callback)
    {
        Message.text = message;
        Image.vectorGraphics = image;
        this.callback = callback;
        Open();
    }

    public void Proceed()
    {
        Close();
    }

    protected override void OnClose()
    {
        base.OnClose();

        // Cleared before invoking, so a callback that calls Show again on this window keeps its
        // new callback.
        var temp = callback;
        callback = null;

        if (temp != null)
            temp();
    }
}
