/*
 * Each frame mirrors whether gamepad input is in use, into an AccordionElement's isOn when one is
 * assigned, otherwise into Target's active state.
 */
using UnityEngine;
using UnityEngine.UI.Extensions;

public class ShowIfGamepadInput : MonoBehaviour
{
    [SerializeField] private GameObject Target;
    [SerializeField] private AccordionElement AccordionElement;

    private void Reset()
    {
        if (AccordionElement == null)
        {
            AccordionElement = GetComponent<AccordionElement>();
        }
    }

    private void Update()
    {
        if (AccordionElement != null)
        {
            AccordionElement.isOn = InputManager.UsingGamepad;
        }
        else
        {
            Target.SetActive(InputManager.UsingGamepad);
        }
    }
}
