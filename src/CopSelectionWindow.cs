/*
 * A singleton window where the player drags employee cards into a given number of slots and gets
 * the chosen employees back through a callback. Show stores the callback, predicate and shift
 * mode, opens the window, and fills either the current-shift list or both the A and B lists.
 * AddCopToSlots and RemoveCopFromSlots move a card between a list and the slots. Accept collects
 * the filled slots into sentCops and closes the window, and OnClose passes that list to the
 * callback once. Update keeps the accept button enabled only while at least one slot holds a card.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class CopSelectionWindow : BaseWindowSingleton<CopSelectionWindow>
{
    private bool currentShift;
    private Func<Employee, bool> predicate;
    private Action<List<Employee>> callback;

    [SerializeField]
    private TextMeshProUGUI Title;

    [SerializeField]
    private TextMeshProUGUI Hint;

    [SerializeField]
    private ResourceSlot[] Slots;

    [SerializeField]
    private Button AcceptButton;

    [SerializeField]
    private CopSelectionCardList CurrentShift;

    [SerializeField]
    private CopSelectionCardList ShiftA;

    [SerializeField]
    private CopSelectionCardList ShiftB;
    /// <summary>
    /// Result handed to the callback. Show clears it, so closing without Accept passes an empty
    /// list.
    /// </summary>
    private List<Employee> sentCops = new List<Employee>();

    [ContextMenu("Show")]
    public void ShowTest()
    {
        // Test entry: three slots, both shift lists, no filter and no callback.
        this.Show("Test", "Test Hint", 3, false, null, null);
    }

    public void Show(string title, string hint, int numCops, bool currentShift, Func<Employee, bool> predicate, Action<List<Employee>> callback)
    {
        this.callback = callback;
        this.predicate = predicate;
        this.currentShift = currentShift;
        this.sentCops.Clear();
        base.Open();
        this.Initialize(title, hint, numCops);
    }

    public bool AddCopToSlots(ResourceCard card)
    {
        for (int i = 0; i < this.Slots.Length; i++)
        {
            ResourceSlot resourceSlot = this.Slots[i];
            // Only visible, interactable, empty slots qualify, and the first one in array order
            // takes the card. Returns false when no slot qualifies.
            if (resourceSlot.gameObject.activeInHierarchy && resourceSlot.IsInteractable && resourceSlot.Card == null)
            {
                resourceSlot.PutCard(card);
                card.Deselect();
                return true;
            }
        }
        return false;
    }

    public bool RemoveCopFromSlots(ResourceCard card)
    {
        // The card goes back to the list that matches the window mode. With both shifts shown, the
        // employee's shift chooses the list, and any shift other than A goes to ShiftB.
        CardList cardList = null;
        if (this.currentShift)
        {
            cardList = this.CurrentShift;
        }
        else
        {
            Employee employee = card.Resource as Employee;
            if (employee.Shift == Shifts.A)
            {
                cardList = this.ShiftA;
            }
            else
            {
                cardList = this.ShiftB;
            }
        }
        cardList.PutBack(card, false);
        return true;
    }

    public void Accept()
    {
        // The list is rebuilt from the slots in array order, so empty slots between filled ones
        // leave no gaps.
        this.sentCops.Clear();
        for (int i = 0; i < this.Slots.Length; i++)
        {
            if (this.Slots[i].Card != null)
            {
                this.sentCops.Add(this.Slots[i].Card.Resource as Employee);
            }
        }
        base.Close();
    }

    protected override void OnClose()
    {
        // The callback is dropped after it runs, so a later close does not call it again.
        if (this.callback != null)
        {
            this.callback(this.sentCops);
        }
        this.callback = null;
    }

    protected override void Update()
    {
        base.Update();
        int filledSlots = 0;
        for (int i = 0; i < this.Slots.Length; i++)
        {
            if (this.Slots[i].Card != null)
            {
                filledSlots++;
            }
        }
        // Example: three active slots with one card make filledSlots 1, which enables Accept; an
        // empty window leaves it disabled.
        this.AcceptButton.interactable = (filledSlots >= 1);
    }

    private void Initialize(string title, string hint, int numCops)
    {
        this.AcceptButton.interactable = false;
        this.Title.text = title;
        this.Hint.text = hint;
        for (int i = 0; i < this.Slots.Length; i++)
        {
            // Slots from index numCops upward are hidden. Example: numCops 1 shows only Slots[0];
            // a numCops larger than the array shows every slot.
            this.Slots[i].gameObject.SetActive(i < numCops);
        }
        if (this.currentShift)
        {
            this.CurrentShift.Initialize(this.predicate);
        }
        else
        {
            this.ShiftA.Initialize(this.predicate);
            this.ShiftB.Initialize(this.predicate);
        }
    }

    /// <summary>
    /// Destroys whatever ClearCard returns for each filled slot, then hides all three lists.
    /// </summary>
    private void ClearAll()
    {
        foreach (ResourceSlot resourceSlot in this.Slots)
        {
            if (resourceSlot.Card != null)
            {
                UnityEngine.Object.Destroy(resourceSlot.ClearCard());
            }
        }
        this.CurrentShift.gameObject.SetActive(false);
        this.ShiftA.gameObject.SetActive(false);
        this.ShiftB.gameObject.SetActive(false);
    }
}
