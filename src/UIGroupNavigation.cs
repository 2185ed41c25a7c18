using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Keeps keyboard and gamepad navigation inside one group of selectables: a list, a grid or a row
/// of buttons. Only an activated group moves the selection, and only from one of its own items.
/// Its items are the active selectables below it that are not inside a nested group; they are
/// gathered on activation and by ForceFixNavigation, so call that after items are added or
/// removed. Items that are inactive or not interactable are skipped.
/// </summary>
public class UIGroupNavigation : MonoBehaviour
{
    private List<Selectable> items = new List<Selectable>();
    private GameObject lastSelected;
    private BaseWindow window;

    public bool IsActivated { get; private set; }

    /// <summary>
    /// Does nothing if the group is already activated. With firstMove nothing is selected until
    /// the player's first move, which starts from the first item. Otherwise the item that was
    /// selected when the group was deactivated is selected again, or else the first item.
    /// </summary>
    public void Activate(bool firstMove = false)
    {
        if (IsActivated)
        {
            return;
        }

        if (firstMove)
        {
            lastSelected = null;
        }
        ActivateGroup(!firstMove);
    }

    /// <summary>
    /// Activates the group even when it is already active, gathering its items again and selecting
    /// one at once: the selected item if it is one of the group's, else the last one selected, else
    /// the first.
    /// </summary>
    public void ForceActivate()
    {
        ActivateGroup(true);
    }

    /// <summary>
    /// Remembers the selected item if it is one of the group's and clears the selection, so no
    /// item of an inactive group stays selected.
    /// </summary>
    public void Deactivate()
    {
        if (!IsActivated)
        {
            return;
        }

        IsActivated = false;
        var selected = CurrentSelection;
        if (IsItem(selected))
        {
            lastSelected = selected;
            EventSystem.current.SetSelectedGameObject(null);
        }
    }

    public void SelectLastItem()
    {
        for (int i = items.Count - 1; i >= 0; i--)
        {
            if (IsValid(items[i]))
            {
                Select(items[i].gameObject);
                return;
            }
        }
    }

    /// <summary>
    /// Gathers the group's items again, in hierarchy order.
    /// </summary>
    public void ForceFixNavigation()
    {
        items.Clear();
        foreach (var selectable in GetComponentsInChildren<Selectable>())
        {
            if (selectable.GetComponentInParent<UIGroupNavigation>() == this)
            {
                items.Add(selectable);
            }
        }
    }

    /// <summary>
    /// Only an activated group changes the selection, and only when no usable item of its own is
    /// selected: the last selected item is selected again, or else the first.
    /// </summary>
    public void FixSelection()
    {
        if (!IsActivated || IsValidItem(CurrentSelection))
        {
            return;
        }

        Select(GetItemToSelect());
    }

    private void Awake()
    {
        window = GetComponentInParent<BaseWindow>();
    }

    private void Update()
    {
        if (!IsActivated || EventSystem.current == null)
        {
            return;
        }

        var selected = CurrentSelection;
        if (IsValidItem(selected))
        {
            lastSelected = selected;
        }

        Vector2 move = InputManager.GetAxis2DDown();
        if (move == Vector2.zero)
        {
            return;
        }

        if (IsValidItem(selected))
        {
            var next = FindItem(selected.transform, move);
            if (next != null)
            {
                Select(next.gameObject);
            }
        }
        else if (selected == null && HasFocus)
        {
            // The first move of a group with nothing selected only picks its starting item.
            Select(GetItemToSelect());
        }
    }

    private void ActivateGroup(bool select)
    {
        IsActivated = true;
        ForceFixNavigation();
        if (select)
        {
            var selected = CurrentSelection;
            Select(IsValidItem(selected) ? selected : GetItemToSelect());
        }
    }

    /// <summary>
    /// As the engine's automatic navigation does, picks the item lying most in line with the move
    /// and nearest. Items that are not laid out (all at one spot) are stepped through in hierarchy
    /// order instead: right or down goes to the next one, left or up to the previous one.
    /// </summary>
    private Selectable FindItem(Transform from, Vector2 move)
    {
        var direction = new Vector3(move.x, move.y, 0f);
        Selectable best = null;
        float bestScore = 0f;
        bool laidOut = false;

        foreach (var item in items)
        {
            if (!IsValid(item) || item.transform == from)
            {
                continue;
            }

            Vector3 offset = item.transform.position - from.position;
            if (offset == Vector3.zero)
            {
                continue;
            }

            laidOut = true;
            float along = Vector3.Dot(direction, offset);
            if (along <= 0f)
            {
                continue;
            }

            float score = along / offset.sqrMagnitude;
            if (score > bestScore)
            {
                bestScore = score;
                best = item;
            }
        }

        if (best != null || laidOut)
        {
            return best;
        }

        int step = move.x - move.y > 0f ? 1 : -1;
        int index = items.FindIndex(item => item != null && item.transform == from);
        for (int i = index + step; i >= 0 && i < items.Count; i += step)
        {
            if (IsValid(items[i]))
            {
                return items[i];
            }
        }
        return null;
    }

    private GameObject GetItemToSelect()
    {
        if (IsValidItem(lastSelected))
        {
            return lastSelected;
        }

        foreach (var item in items)
        {
            if (IsValid(item))
            {
                return item.gameObject;
            }
        }
        return null;
    }

    private static void Select(GameObject item)
    {
        if (item != null && EventSystem.current != null)
        {
            EventSystem.current.SetSelectedGameObject(item);
        }
    }

    private static GameObject CurrentSelection
    {
        get { return EventSystem.current != null ? EventSystem.current.currentSelectedGameObject : null; }
    }

    private bool IsItem(GameObject obj)
    {
        return obj != null && items.Exists(item => item != null && item.gameObject == obj);
    }

    private bool IsValidItem(GameObject obj)
    {
        return IsItem(obj) && IsValid(obj.GetComponent<Selectable>());
    }

    private static bool IsValid(Selectable item)
    {
        return item != null && item.gameObject.activeInHierarchy && item.IsInteractable();
    }

    /// <summary>
    /// Same rules as the group switcher: a topmost window other than this group's takes the focus,
    /// an exclusive focus holder keeps it for the objects below it, and a group outside any window
    /// has it only while no window is open.
    /// </summary>
    private bool HasFocus
    {
        get
        {
            if (WindowManager.LastTopMost != null && WindowManager.LastTopMost != window && !WindowManager.LastTopMost.CompletelyClosed)
            {
                return false;
            }

            var holder = InputManager.ExclusiveFocusHolder;
            if (holder != null)
            {
                for (var t = transform; t != null; t = t.parent)
                {
                    if (t.gameObject == holder)
                    {
                        return true;
                    }
                }
                return false;
            }

            if (window != null)
            {
                return window.HasFocus && window.CompletelyOpen;
            }
            return !WindowManager.AnyWindowOpen;
        }
    }
}
