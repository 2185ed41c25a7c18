/*
 * Keeps a vertical list of climax note items. New notes are created from a template and placed at
 * the top. Every frame the items are scaled so the whole list fits the height of the list root.
 * Activate and Deactivate switch the title highlight and list navigation together, and ignore
 * repeated calls.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI.Extensions;

public class ClimaxNoteList : MonoBehaviour
{
    [SerializeField]
    ListTitle Title;
    [SerializeField]
    UIGroupNavigation List;
    [SerializeField]
    Transform ListRoot;
    [SerializeField]
    ClimaxNoteItem NoteItemTemplate;

    bool isActivated;

    public ClimaxNoteItem AddNewNote(ClimaxNote note, bool enterInstantly, Action clickCallback)
    {
        var item = Instantiate(NoteItemTemplate.gameObject).GetComponent<ClimaxNoteItem>();
        item.transform.SetParent(ListRoot);
        // Making the item the first sibling puts the newest note at the top of the list.
        item.transform.SetAsFirstSibling();

        item.Initialize(note, enterInstantly, clickCallback);
        // Resizing right away counts the new item without waiting for the next Update.
        UpdateCardSizes();

        return item;
    }

    public void Activate()
    {
        if (isActivated)
            return;

        isActivated = true;
        Title.IsActivated = true;
        List.ForceActivate();
    }

    public void Deactivate()
    {
        if (!isActivated)
            return;

        isActivated = false;
        Title.IsActivated = false;
        List.Deactivate();
    }

    void Update()
    {
        UpdateCardSizes();
    }

    void UpdateCardSizes()
    {
        var scrollHeight = ListRoot.GetComponent<RectTransform>().rect.height;
        var listSize = ListRoot.childCount;

        var expectedSize = MapListItem.itemHeight * listSize;

        // This is the ratio of available height to the height all items would need at full size,
        // capped at 1. Example: a root 300 tall holding 5 items of height 100 gives 0.6, while 2
        // items give 1.5, which is clamped to 1. With no children the loop does nothing.
        var elementSize = Mathf.Clamp(scrollHeight / expectedSize, 0.0f, 1.0f);
        for (int i = 0; i < listSize; i++)
        {
            var item = ListRoot.GetChild(i).GetComponent<MapListItem>();
            item.SetListElementSize(elementSize);
        }
    }
}
