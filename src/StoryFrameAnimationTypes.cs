/// <summary>
/// Parsed by name from the "animation" column of the story scene sheet; None (no column) shows the frame still.
/// </summary>
public enum StoryFrameAnimationTypes
{
    None,
    ZoomIn,
    ZoomOut,
    PanLeft,
    PanRight,
    PanUp,
    PanDown
}
