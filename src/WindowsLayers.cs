/// <summary>
/// The layer roots of MapWindowManager, from the bottom one up.
/// </summary>
public enum WindowsLayers
{
    Map,
    Dispatch,
    Default,
    Affairs,
    Top,
    Overlay,
    OverlayTop
}
