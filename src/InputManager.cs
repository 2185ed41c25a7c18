using System.Collections.Generic;
using Rewired;
using UnityEngine;

/// <summary>
/// The game's input, read through the first Rewired player: named actions, axes, the mouse, the
/// device in use, vibration, and an exclusive focus that lets one object keep input to itself.
/// </summary>
public static class InputManager
{
    /// <summary>
    /// Map categories that are switched on and off as the map's lists take the gamepad.
    /// </summary>
    public enum Category
    {
        Cards,
        CallsLists
    }

    /// <summary>
    /// How far an axis must be pushed before GetAxis2DDown counts it as pressed.
    /// </summary>
    private const float AxisPressThreshold = 0.5f;

    private static readonly List<GameObject> focusHolders = new List<GameObject>();

    private static int axisFrame = -1;
    private static Vector2 axisValue;
    private static Vector2 previousAxisValue;

    private static Player Player { get { return ReInput.players.GetPlayer(0); } }

    public static bool GetButton(string action)
    {
        return Player.GetButton(action);
    }

    public static bool GetButtonDown(string action)
    {
        return Player.GetButtonDown(action);
    }

    public static float GetAxis(string action)
    {
        return Player.GetAxis(action);
    }

    public static float GetAxisRaw(string action)
    {
        return Player.GetAxisRaw(action);
    }

    /// <summary>
    /// Horizontal and Vertical as a d-pad: -1 or 1 on the frame an axis is pushed past the threshold,
    /// 0 otherwise, so holding the stick gives a single step.
    /// </summary>
    public static Vector2 GetAxis2DDown()
    {
        if (axisFrame != Time.frameCount)
        {
            axisFrame = Time.frameCount;
            previousAxisValue = axisValue;
            axisValue = new Vector2(GetAxisRaw("Horizontal"), GetAxisRaw("Vertical"));
        }

        return new Vector2(GetAxisDown(axisValue.x, previousAxisValue.x), GetAxisDown(axisValue.y, previousAxisValue.y));
    }

    private static float GetAxisDown(float value, float previousValue)
    {
        if (value >= AxisPressThreshold && previousValue < AxisPressThreshold)
        {
            return 1f;
        }
        if (value <= -AxisPressThreshold && previousValue > -AxisPressThreshold)
        {
            return -1f;
        }
        return 0f;
    }

    public static bool AnyButtonDown { get { return Player.GetAnyButtonDown(); } }

    public static Vector3 MousePosition { get { return Input.mousePosition; } }

    public static bool GetMouseButton(int button)
    {
        return Input.GetMouseButton(button);
    }

    public static bool GetMouseButtonDown(int button)
    {
        return Input.GetMouseButtonDown(button);
    }

    /// <summary>
    /// The gamepad counts once it is the device used last, unless gamepad input is turned off in the
    /// options.
    /// </summary>
    public static InputDevices CurrentDevice
    {
        get
        {
            if (GameSettings.Current.GamepadInput && ReInput.controllers.GetLastActiveControllerType() == ControllerType.Joystick)
            {
                return InputDevices.Gamepad;
            }
            return InputDevices.MouseAndKeyboard;
        }
    }

    public static bool UsingGamepad { get { return CurrentDevice == InputDevices.Gamepad; } }

    /// <summary>
    /// Runs both motors of the gamepad for the given seconds, when vibration is on in the options.
    /// </summary>
    public static void Vibrate(float leftMotor, float rightMotor, float duration)
    {
        if (!GameSettings.Current.Vibration)
        {
            return;
        }

        Player.SetVibration(0, leftMotor, duration);
        Player.SetVibration(1, rightMotor, duration);
    }

    public static void SetMapCategory(Category category, bool enabled)
    {
        Player.controllers.maps.SetMapsEnabled(enabled, category.ToString());
    }

    /// <summary>
    /// The object that has taken input for itself, or null. Focus is kept as a stack: releasing
    /// gives it back to the object that held it before.
    /// </summary>
    public static GameObject ExclusiveFocusHolder
    {
        get { return focusHolders.Count > 0 ? focusHolders[focusHolders.Count - 1] : null; }
    }

    public static void GetExclusiveFocus(GameObject holder)
    {
        focusHolders.Add(holder);
    }

    public static void ReleaseExclusiveFocus()
    {
        if (focusHolders.Count > 0)
        {
            focusHolders.RemoveAt(focusHolders.Count - 1);
        }
    }
}
