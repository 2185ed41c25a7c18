/// <summary>
/// Input actions a button prompt can stand for; GetName gives the name InputManager takes.
/// </summary>
public enum InputActions
{
    Submit,
    Menu,
    Cancel
}
