/*
 * Moves UI selection to a nearby interactable sibling. The search steps forward from a start
 * index, turns back at the end of the parent's children, and stops without selecting anything once
 * it runs past the first child.
 */
using UnityEngine;
using UnityEngine.UI;

public static class LayoutUtils
{
    public static void SelectNextObjectInSiblings(Transform transform)
    {
        SelectNextObjectInSiblings(transform, transform.GetSiblingIndex());
    }

    /// <summary>
    /// Takes the parent and the index of a child that was just removed; the clamp maps an index
    /// past the end to the new last child, for example original index 5 with 4 children left gives
    /// 3.
    /// </summary>
    public static void SelectNextObjectInParentAfterRemoval(Transform root, int originalIndex)
    {
        if (root.childCount == 0)
        {
            return;
        }

        int nextIndex = Mathf.Clamp(originalIndex, 0, root.childCount - 1);
        Transform nextT = root.GetChild(nextIndex);
        Selectable nextS = nextT.GetComponent<Selectable>();
        if (nextS != null && nextS.interactable)
        {
            nextS.Select();
        }
        else
        {
            SelectNextObjectInSiblings(nextT, nextIndex);
        }
    }
    

    /// <summary>
    /// Each recursive call moves one step; the transform's own sibling index is passed over in both
    /// directions, so it is never reselected.
    /// </summary>
    private static void SelectNextObjectInSiblings(Transform transform, int index, int direction = 1)
    {
        index += direction;

        if (index == transform.GetSiblingIndex())
        {
            SelectNextObjectInSiblings(transform, index, direction);
            return;
        }

        if (direction == 1)
        {
            if (index >= transform.parent.childCount)
            {
                // At the end of the list it turns around. Index minus one steps back over the
                // overshoot, for example 5 children, start 3: 5 gives 4, the start 3 is skipped,
                // and the search continues from 2 downward.
                SelectNextObjectInSiblings(transform, index - 1, -1);
                return;
            }
        }
        else if (index < 0)
        {
            return;
        }

        Selectable next = transform.parent.GetChild(index).GetComponent<Selectable>();
        if (next != null && next.interactable)
        {
            next.Select();
        }
        else
        {
            SelectNextObjectInSiblings(transform, index, direction);
        }
    }
}
