/*
 * Overlay window for the city hall picture. Show stores a callback, opens the window and blurs the
 * screen; Close removes the blur and runs that callback once before clearing it.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class AssaultPictureCityHallWindow : BaseWindowSingleton<AssaultPictureCityHallWindow>, IOverlayWindow
{
    private Action callback;


    public ScreenBlurEffect ScreenBlurEffect { get; set; }

    public void Show(Action callback) {
        this.callback = callback;
        this.Open();
        this.ScreenBlurEffect.IsBlurred = true;
    }

    public override void Close() {
        base.Close();
        this.ScreenBlurEffect.IsBlurred = false;
        callback();
        this.callback = null;
    }
}
