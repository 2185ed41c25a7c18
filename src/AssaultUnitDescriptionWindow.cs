/*
 * Overlay window that shows a unit's vector image in its color with a description, blurring the
 * screen while open. The two optional callbacks run on OnOpen and OnClose. Each is taken and
 * cleared before it runs, so it fires at most once per Show, even if it reopens or closes the
 * window.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using TMPro;
using SVGImporter;

public class AssaultUnitDescriptionWindow : BaseWindowSingleton<AssaultUnitDescriptionWindow>, IOverlayWindow
{
    [SerializeField]
    private SVGImage Image;

    [SerializeField]
    private TextMeshProUGUI Description;
       

    [SerializeField]
    private Animator ImageAnimator, DescriptionAnimator;

    private Action openCallback;
    private Action closeCallback;

    public ScreenBlurEffect ScreenBlurEffect { get; set; }

    public void Show(SVGAsset image, Color color, string description, Action openCallback = null, Action closeCallback = null) {
        this.openCallback = openCallback;
        this.closeCallback = closeCallback;
        this.Image.vectorGraphics = image;
        // Alpha is forced to 1 so that a transparent color still shows the image.
        color.a = 1;
        this.Image.color = color;
        this.Description.text = description;
        this.ScreenBlurEffect.IsBlurred = true;
        this.Open();
        // Both animators are set to double speed on every Show.
        this.ImageAnimator.speed = 2;
        this.DescriptionAnimator.speed = 2;
    }

    protected override void OnOpen() {
        base.OnOpen();
        var temp = this.openCallback;
        this.openCallback = null;
        if (temp != null) {
            temp();
        }
    }

    public override void Close() {
        base.Close();
        // The blur is removed in Close, while the close callback waits for OnClose.
        this.ScreenBlurEffect.IsBlurred = false;
    }

    protected override void OnClose() {
        base.OnClose();
        var temp = this.closeCallback;
        this.closeCallback = null;
        if (temp != null) {
            temp();
        }
    }
}
