using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the button prompt of one input action, for the gamepad or for the keyboard as the player
/// switches. Both icon arrays are indexed by the InputActions value; an action with no icon shows
/// none.
/// </summary>
public class InputIcon : MonoBehaviour
{
    [SerializeField]
    private Image Image;

    [SerializeField]
    private Sprite[] MouseAndKeyboardIcons;

    [SerializeField]
    private Sprite[] GamepadIcons;

    private InputActions action;

    public void SetIcon(InputActions action)
    {
        this.action = action;
        UpdateIcon();
    }

    private void Update()
    {
        UpdateIcon();
    }

    private void UpdateIcon()
    {
        var icons = InputManager.UsingGamepad ? GamepadIcons : MouseAndKeyboardIcons;
        int index = (int)action;
        Image.sprite = index < icons.Length ? icons[index] : null;
    }
}
