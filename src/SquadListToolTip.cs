/*
 * Each frame this shows the mouse hint when the mouse is in use. With a gamepad it hides the mouse
 * hint and shows the gamepad hint only while the squad list is activated.
 */
using UnityEngine;
using UnityEngine.UI.Extensions;

public class SquadListToolTip : MonoBehaviour 
{
    [SerializeField]
    AccordionElement MouseTooltip;
    [SerializeField]
    AccordionElement GamepadTooltip;
    [SerializeField]
    SquadList SquadList;

    void Update()
    {
        if (InputManager.UsingGamepad)
        {
            MouseTooltip.isOn = false;
            GamepadTooltip.isOn = SquadList.IsActivated;
        }
        else
        {
            MouseTooltip.isOn = true;
            GamepadTooltip.isOn = false;
        }
    }
}
