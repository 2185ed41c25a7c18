using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// A left/right selector of text options, one OptionsListItem each: options before the current
/// one wait on the left, later ones on the right. The items are the OptionsListItem children of
/// ItemsRoot laid out in the prefab (on/off, quality or volume steps) plus those added by AddItem.
/// Setting CurrentIndex from code shows that option at once and raises nothing; Next and Previous,
/// the arrow buttons' actions, stop at the ends and raise OnValueChanged.
/// </summary>
public class OptionsList : MonoBehaviour
{
    [SerializeField]
    private Transform ItemsRoot;

    [SerializeField]
    private OptionsListItem ItemTemplate;

    [SerializeField]
    private UnityEvent OnValueChanged;

    private List<OptionsListItem> items;
    private int currentIndex;

    public int Count { get { return Items.Count; } }

    /// <summary>
    /// Not clamped, so a value set before the options exist reads back unchanged.
    /// </summary>
    public int CurrentIndex
    {
        get { return currentIndex; }
        set
        {
            currentIndex = value;
            for (int i = 0; i < Items.Count; i++)
            {
                PlaceItem(i);
            }
        }
    }

    public void Clear()
    {
        foreach (var item in Items)
        {
            Destroy(item.gameObject);
        }
        Items.Clear();
        currentIndex = 0;
    }

    public void AddItem(string text)
    {
        var item = Instantiate(ItemTemplate.gameObject).GetComponent<OptionsListItem>();
        item.transform.SetParent(ItemsRoot);
        item.transform.localScale = Vector3.one;
        item.gameObject.SetActive(true);
        item.Text = text;
        Items.Add(item);
        PlaceItem(Items.Count - 1);
    }

    public void Next()
    {
        Move(1);
    }

    public void Previous()
    {
        Move(-1);
    }

    /// <summary>
    /// A move is ignored at either end and while the current option is still sliding.
    /// </summary>
    private void Move(int step)
    {
        int index = currentIndex + step;
        if (index < 0 || index >= Items.Count)
        {
            return;
        }

        var current = currentIndex >= 0 && currentIndex < Items.Count ? Items[currentIndex] : null;
        if (current != null)
        {
            if (current.IsInTransition)
            {
                return;
            }

            if (step > 0)
            {
                current.GoToLeft();
            }
            else
            {
                current.GoToRight();
            }
        }
        currentIndex = index;
        Items[currentIndex].GoToCenter();

        OnValueChanged.Invoke();
    }

    private void PlaceItem(int index)
    {
        if (index < currentIndex)
        {
            Items[index].GoToLeft();
        }
        else if (index > currentIndex)
        {
            Items[index].GoToRight();
        }
        else
        {
            Items[index].GoToCenterImmediately();
        }
    }

    /// <summary>
    /// The prefab's own items are gathered on first use, skipping the template.
    /// </summary>
    private List<OptionsListItem> Items
    {
        get
        {
            if (items == null)
            {
                items = new List<OptionsListItem>();
                foreach (Transform child in ItemsRoot)
                {
                    var item = child.GetComponent<OptionsListItem>();
                    if (item != null && item != ItemTemplate)
                    {
                        items.Add(item);
                    }
                }
            }
            return items;
        }
    }
}
