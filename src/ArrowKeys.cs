/// <summary>
/// None, the default, means no key activates the button.
/// </summary>
public enum ArrowKeys
{
    None = 0,
    Left,
    Right,
    Up,
    Down
}
