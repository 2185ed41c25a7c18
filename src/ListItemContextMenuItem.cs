/*
 * Context-menu entry that on click disables its button, fires a "Clicked" trigger and re-enables
 * the button after 0.3 s. It then tells the owning ListItemWithContextMenu and runs the inspector
 * event.
 */
using UnityEngine;
using UnityEngine.UI;

public class ListItemContextMenuItem : ListUIItem
{
    [SerializeField]
    private UnityEngine.Events.UnityEvent OnClickEvent;

    private ListItemWithContextMenu owner;

    protected override void Awake()
    {
        base.Awake();
        owner = GetComponentInParent<ListItemWithContextMenu>();
    }

    protected override void OnClick()
    {
        GetComponent<Button>().interactable = false;
        GetComponent<Animator>().SetTrigger("Clicked");
        Invoke("DoClick", 0.3f);
    }

    private void DoClick()
    {
        GetComponent<Button>().interactable = true;
        owner.OnItemSelected();

        if (OnClickEvent != null)
        {
            OnClickEvent.Invoke();
        }
    }
}
