/*
 * Fills a list with cards for the employees of one shift: the current shift, or the serialized
 * Shift when CurrentShift is off. Initialize destroys the cards from the previous call, then
 * creates one card per employee, sorted in reverse of Employee's comparison. A card is marked
 * interactable when the optional predicate returns true for its employee. PutBack re-parents a
 * card that comes back from a slot under List and sorts the list again through the base class.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CopSelectionCardList : CardList
{
    /// <summary>
    /// Cards created by InitializeCards; the next Initialize destroys every card in this list,
    /// wherever it is parented at the time.
    /// </summary>
    private List<ResourceCard> cards = new List<ResourceCard>();

    [SerializeField]
    private ResourceCard EmployeeCardTemplate;

    [SerializeField]
    private bool CurrentShift;

    [SerializeField]
    [TooltipAttribute("The shift to use, if current shift is not selected")]
    [HideInInspectorBasedOn("CurrentShift", false)]
    private Shifts Shift;

    public void Initialize(Func<Employee, bool> predicate)
    {
        base.gameObject.SetActive(true);
        this.ClearCards();
        this.InitializeCards(predicate);
    }

    public override void PutBack(ResourceCard card, bool withAnimation)
    {
        card.OnAddedToList();
        card.transform.localScale = new Vector3(1f, 1f, 1f);
        if (withAnimation)
        {
            // With animation the card is left inactive after it is re-parented; this method does
            // not show it again.
            card.gameObject.SetActive(false);
        }
        card.transform.SetParent(this.List);
        card.transform.localScale = Vector3.one;
        // Re-sorts after every return, so a returned card takes its sorted position instead of
        // staying at the end.
        this.SortCards(null);
    }

    private void ClearCards()
    {
        foreach (ResourceCard resourceCard in this.cards)
        {
            UnityEngine.Object.Destroy(resourceCard.gameObject);
        }
        this.cards.Clear();
    }

    private void InitializeCards(Func<Employee, bool> predicate)
    {
        List<Employee> employees = new List<Employee>();
        if (this.CurrentShift)
        {
            // Any Shift value other than A falls through to ShiftB.
            employees.AddRange(GameManager.State.Employees.CurrentShift);
        }
        else if (this.Shift == Shifts.A)
        {
            employees.AddRange(GameManager.State.Employees.ShiftA);
        }
        else
        {
            employees.AddRange(GameManager.State.Employees.ShiftB);
        }
        // Comparing b to a gives descending order by Employee.CompareTo.
        employees.Sort((Employee a, Employee b) => b.CompareTo(a));
        foreach (Employee resource in employees)
        {
            ResourceCard component = UnityEngine.Object.Instantiate(this.EmployeeCardTemplate.gameObject).GetComponent<ResourceCard>();
            // Cards in this list can be dragged even when their employee is busy.
            component.AllowDragDropEvenIfBusy = true;
            component.GetComponent<EmployeeCard>().Initialize(resource);
            component.transform.SetParent(this.List);
            component.transform.localScale = Vector3.one;
            // Without a predicate, interactability is left as the template set it.
            if (predicate != null)
            {
                component.IsInteractable = predicate(resource);
            }
            this.cards.Add(component);
        }
    }
}
