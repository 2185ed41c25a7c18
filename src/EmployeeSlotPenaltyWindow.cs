/*
 * Makes the player give up one staff slot. Initialize rebuilds the window with one button per
 * empty cop or detective slot and one card per employee from both shifts. Picking an empty slot
 * removes that slot; picking an employee fires them legally and removes their slot. Every pick
 * closes the window, which runs the callback once.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class EmployeeSlotPenaltyWindow : BaseWindowSingleton<EmployeeSlotPenaltyWindow>
{
    [SerializeField]
    GameObject NoEmptySlotsObject;
    [SerializeField]
    GameObject EmptySlotsRoot;
    [SerializeField]
    RectTransform SlotsGrid;
    [SerializeField]
    GameObject CopSlotTemplate;
    [SerializeField]
    GameObject DetectiveSlotTemplate;
    [SerializeField]
    RectTransform ShiftAGrid;
    [SerializeField]
    RectTransform ShiftBGrid;
    [SerializeField]
    EmployeeCard CardTemplate;

    Action callback;
    /// <summary>
    /// Runtime objects owned by this window; ClearAll destroys them before each rebuild so nothing
    /// stacks across Show calls.
    /// </summary>
    List<GameObject> slots = new List<GameObject>();
    List<EmployeeCard> cards = new List<EmployeeCard>();


    public void Show(Action callback)
    {
        this.callback = callback;
        Open();
        Initialize();
    }

    protected override void OnClose()
    {
        base.OnClose();

        if (callback != null)
        {
            // The callback is cleared before running, so a nested close cannot fire it again.
            var temp = callback;
            callback = null;
            temp();
        }

    }

    void Initialize()
    {
        // Clears first, which also empties cards so FillTheEmployees does not skip the rebuild.
        ClearAll();

        AddEmptySlots();
        FillTheEmployees();
    }

    #region Slots
    void AddEmptySlots()
    {
        // Free slots are the slot count minus staff; when both are zero or less, the
        // no-empty-slots message shows instead.
        if (GameManager.State.Employees.CopSlots - GameManager.State.Employees.NumCops <= 0 &&
            GameManager.State.Employees.DetectivesSlots - GameManager.State.Employees.NumDetectives <= 0)
        {
            NoEmptySlotsObject.SetActive(true);
            EmptySlotsRoot.SetActive(false);
        }
        else
        {
            NoEmptySlotsObject.SetActive(false);
            EmptySlotsRoot.SetActive(true);

            // For example, 5 cop slots and 3 cops give two cop slot buttons; a negative difference
            // adds none.
            for (int i = 0; i < GameManager.State.Employees.CopSlots - GameManager.State.Employees.NumCops; i++)
            {
                AddSlot(false);
            }
            for (int i = 0; i < GameManager.State.Employees.DetectivesSlots - GameManager.State.Employees.NumDetectives; i++)
            {
                AddSlot(true);
            }
        }
    }

    void AddSlot(bool isDetective)
    {
        GameObject instance;
        if (isDetective)
            instance = Instantiate(DetectiveSlotTemplate);
        else
            instance = Instantiate(CopSlotTemplate);

        instance.transform.SetParent(SlotsGrid);
        // The captured isDetective decides which slot count drops when this button is pressed.
        AddOnClick(instance, () =>
        {
            if (isDetective)
                GameManager.State.Employees.DetectivesSlots--;
            else
                GameManager.State.Employees.CopSlots--;

            Close();
        });

        slots.Add(instance);
    }
    #endregion

    #region Fill
    void FillTheEmployees()
    {
        if (cards.Count > 0)
            return;

        // Walks each shift from the end, so with SetParent appending children the last employee
        // appears first in the grid.
        for (int i = GameManager.State.Employees.ShiftA.Count - 1; i >= 0; i--)
        {
            var employee = GameManager.State.Employees.ShiftA[i];
            AddEmployeeCard(employee, ShiftAGrid);
        }

        for (int i = GameManager.State.Employees.ShiftB.Count - 1; i >= 0; i--)
        {
            var employee = GameManager.State.Employees.ShiftB[i];
            AddEmployeeCard(employee, ShiftBGrid);
        }
    }

    void AddEmployeeCard(Employee employee,RectTransform grid)
    {        
        var card = Instantiate( CardTemplate.gameObject).GetComponent<EmployeeCard>();

        card.transform.SetParent(grid);
        // SetParent keeps world scale by default, so the card's scale is reset to 1 inside the
        // grid.
        card.transform.localScale = Vector3.one;        
        card.Initialize(employee);

        // That employee's card cannot be clicked, so they can never be fired here.
        if (employee.Id == GameParametersDatabase.Instance.InYourFaceCopId)
        {
            card.GetComponent<Button>().interactable = false;
        }
        else
        {
            AddOnClick(card.gameObject, () =>
            {
                // Firing also removes a slot of the employee's type, so the slot total shrinks by
                // one, as with an empty slot.
                GameManager.State.Employees.FireLegally(employee);
                if (employee.Type == ResourceTypes.Officer)
                    GameManager.State.Employees.CopSlots--;
                else
                    GameManager.State.Employees.DetectivesSlots--;
                // Refreshes the card to show the employee's state after firing, before the window
                // closes.
                card.Initialize(employee);

                Close();
            });
        }
        

        cards.Add(card);

    }
    #endregion

    void AddOnClick(GameObject buttonObject,UnityAction callback)
    {
        Button button = buttonObject.GetComponent<Button>();
        button.onClick.AddListener(callback);
    }

    void ClearAll()
    {
        foreach(var card in cards)
        {
            Destroy(card.gameObject);
        }
        cards.Clear();

        foreach(var slot in slots)
        {
            Destroy(slot);
        }
        slots.Clear();
    }
}
