/// <summary>
/// The device the player is using, as InputManager reports it.
/// </summary>
public enum InputDevices
{
    MouseAndKeyboard,
    Gamepad
}
