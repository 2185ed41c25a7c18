/// <summary>
/// A window on the Overlay layer; MapWindowManager hands it the blur effect drawn behind it.
/// </summary>
public interface IOverlayWindow
{
    ScreenBlurEffect ScreenBlurEffect { get; set; }
}
