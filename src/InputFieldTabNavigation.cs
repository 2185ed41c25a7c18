/*
 * Moves focus between legacy InputFields with the Tab key. The selected field's text is trimmed,
 * and selection moves to the Selectable below it, or above when there is none below.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class InputFieldTabNavigation : MonoBehaviour
{
    private EventSystem system;

    private void Start()
    {
        // The EventSystem is cached at Start, so one that becomes current later is not picked up.
        system = EventSystem.current;
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Tab))
        {
            var currObject = system.currentSelectedGameObject;

            if (currObject == null)
                return;

            var currInput = currObject.GetComponent<InputField>();
            if (currInput == null)
                return;

            currInput.text = currInput.text.Trim();

            Selectable next = system.currentSelectedGameObject.GetComponent<Selectable>().FindSelectableOnDown();
            if (next == null)
            {
                next = system.currentSelectedGameObject.GetComponent<Selectable>().FindSelectableOnUp();
            }

            if (next != null)
            {
                InputField inputfield = next.GetComponent<InputField>();

                // A simulated pointer click makes the target field ready for typing; other
                // selectables are only selected.
                if (inputfield != null)
                    inputfield.OnPointerClick(new PointerEventData(system));

                system.SetSelectedGameObject(next.gameObject, new BaseEventData(system));
            }
        }
    }
}
