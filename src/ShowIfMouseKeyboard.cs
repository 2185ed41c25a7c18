/*
 * Each frame shows content only while the current device is mouse and keyboard, driving an
 * assigned AccordionElement's isOn, or else Target's active state, from that check.
 */
using UnityEngine;
using UnityEngine.UI.Extensions;

public class ShowIfMouseKeyboard : MonoBehaviour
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
            AccordionElement.isOn = InputManager.CurrentDevice == InputDevices.MouseAndKeyboard;
        }
        else
        {
            Target.SetActive(InputManager.CurrentDevice == InputDevices.MouseAndKeyboard);
        }
    }
}
