/*
 * Confirms firing one employee. Show stores the employee and a result callback, opens the window,
 * then fills in the card and the list of fire reasons. The legal-firing button is enabled only if
 * at least one reason holds. Either fire action updates the game state, marks the result and
 * closes, and OnClose reports that result to the caller once.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class EmployeeFireWindow : BaseWindowSingleton<EmployeeFireWindow>
{
    [SerializeField]
    private EmployeeCard Card;

    [SerializeField]
    private Button FireLegallyButton;

    [SerializeField]
    private GameObject Warning;

    [SerializeField]
    private GameObject UnionHelp;

    private Employee employee;
    private Action<bool> fireCallback;
    private bool fired;

    public void Show(Employee employee, Action<bool> callback)
    {
        this.employee = employee;
        this.fireCallback = callback;
        // Reset on each Show so that closing without firing reports false.
        this.fired = false;

        Open();
        Initialize();
    }

    public void FireLegally()
    {
        GameManager.State.Employees.FireLegally(employee);
        fired = true;
        Close();
    }

    public void FireIllegally()
    {
        GameManager.State.Employees.FireIllegally(employee);
        fired = true;
        Close();
    }

    protected override void OnClose()
    {
        // The callback is cleared after its first use, so a later close cannot report again.
        if (fireCallback != null)
        {
            fireCallback(fired);
            fireCallback = null;
        }
    }

    private void Initialize()
    {
        Card.Initialize(employee);

        bool hasReason = false;
        // Each reason row evaluates its own rule for the employee; with none ticked, the legal
        // button stays disabled.
        ReasonToFireItem[] items = GetComponentsInChildren<ReasonToFireItem>();
        foreach (var item in items)
        {
            item.Initialize(employee);
            if (item.IsTicked)
            {
                hasReason = true;
            }
        }

        FireLegallyButton.interactable = hasReason;

		// Exactly one of these is shown: the warning while the union's illegal-firing service has
		// not been bought, the union help once it has.
		Warning.SetActive(!GameManager.State.LabourUnion.FireIllegallyServiceBought);
        UnionHelp.SetActive(GameManager.State.LabourUnion.FireIllegallyServiceBought);
    }
}
