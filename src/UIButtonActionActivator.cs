/*
 * Each frame checks whether any listed action was pressed this frame and whether this object has
 * input focus; if both hold it invokes the configured event and, when enabled, sends a synthetic
 * pointer click to the Button on this object. Focus is decided by selection, topmost window,
 * exclusive focus holder and owning window in that order.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Activates a standard Button and calls its OnClick event if an input is received that matches a selected button.
/// This is useful for button prompts to be used for activation.
/// </summary>
public class UIButtonActionActivator : MonoBehaviour
{
    [SerializeField] private InputActions[] Actions = { InputActions.Submit };
    [SerializeField] private bool OnlyIfSelected;
    [HideInInspectorBasedOn("OnlyIfSelected", true)] [SerializeField] private GameObject SelectableTarget;
    [Tooltip("The event that will be invoked when action is activated.")]
    [SerializeField] private UnityEvent OnActionEvent;
    [SerializeField] private bool DoClick = true;
    [SerializeField] private InputIcon Icon;
    
    private Button button;
    private BaseWindow window;

    private void Reset()
    {
        Icon = GetComponentInChildren<InputIcon>();
    }
    
    private void Awake()
    {
        button = GetComponent<Button>();
        
        if (Icon != null)
        {
            // The prompt icon shows only the first action, so Actions needs at least one entry
            // when Icon is set.
            Icon.SetIcon(Actions[0]);
        }
    }

    private void Start()
    {
        window = GetComponentInParent<BaseWindow>();
    }

    private void Update()
    {
        if (IsDown && HasFocus)
        {
            ActivateButton();
        }
    }

    public bool HasFocus
    {
        get
        {
            if (OnlyIfSelected)
            {
                var root = SelectableTarget != null ? SelectableTarget.gameObject : gameObject;
                // With no EventSystem the selection check is skipped and the action may still
                // fire.
                if (EventSystem.current != null && EventSystem.current.currentSelectedGameObject != root)
                {
                    return false;
                }
            }
            
            // Another window that is topmost and not fully closed blocks this activator.
            if (WindowManager.LastTopMost != null && WindowManager.LastTopMost != window && !WindowManager.LastTopMost.CompletelyClosed)
            {
                return false;
            }
            
            if (InputManager.ExclusiveFocusHolder != null)
            {
                // Only strict descendants count: the holder object itself gives false because
                // IsInParent starts at the parent.
                return IsInParent(transform, InputManager.ExclusiveFocusHolder);
            }

            if (window != null)
            {
                return window.HasFocus && window.CompletelyOpen;
            }

            // Outside any window, actions fire only while no window is open.
            return !WindowManager.AnyWindowOpen;
        }
    }

    private static bool IsInParent(Transform t, GameObject ancestor)
    {
        if (t.parent == null)
        {
            return false;
        }
            
        if(t.parent.gameObject == ancestor)
        {
            return true;
        }

        return IsInParent(t.parent, ancestor);
    }

    private bool IsDown
    {
        get
        {
            for (var i = 0; i < Actions.Length; i++)
            {
                if (InputManager.GetButtonDown(Actions[i].GetName()))
                {
                    return true;
                }
            }

            return false;
        }
    }

    private void ActivateButton()
    {
        // The event fires even when the button is missing or not interactable; only the click
        // depends on them.
        OnActionEvent.Invoke();
        
        if (DoClick && button != null && button.IsInteractable())
        {
            button.OnPointerClick(new PointerEventData(EventSystem.current));
        }
    }
}
