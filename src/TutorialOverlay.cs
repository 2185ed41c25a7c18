using System;

/// <summary>
/// A tutorial hint laid over part of a screen, closed by its own button like any window.
/// </summary>
public class TutorialOverlay : BaseWindow
{
    /// <summary>
    /// onClosed, which may be null, runs once the overlay has finished closing.
    /// </summary>
    public void Show(Action onClosed)
    {
        OpenWithCallback(onClosed);
    }
}
