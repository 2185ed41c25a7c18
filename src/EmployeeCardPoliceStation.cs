/*
 * Adds police-station controls to an employee card: toggling a pending shift move, opening the
 * fire dialog, locking buttons during the tutorial, and greying the card out once a firing goes
 * through. Start sets the card's interactivity, the declare-dead button and the fire button from
 * the employee's dead, declared-dead and fired flags. The shift button label names the shift that
 * a press would leave the employee on.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class EmployeeCardPoliceStation : MonoBehaviour
{
    [SerializeField]
    private TextMeshProUGUI ChangeShiftButtonText;
    [SerializeField]
    private Button DeclareDeadButton;
    [SerializeField]
    private Button FireButton;
    [SerializeField]
    private Button InfoButton;
    [SerializeField]
    private Button ChangeShiftButton;

    [SerializeField]
    private EmployeeCard EmployeeCard;

    public void ChangeShift()
    {
        // Flipping the flag toggles a pending move, so a second press cancels it; the label is
        // refreshed right away to match.
        EmployeeCard.Employee.IsMovingToOtherShift = !EmployeeCard.Employee.IsMovingToOtherShift;
        UpdateShiftButtons();
    }

    public void Fire()
    {
        // The window reports whether the employee was actually fired; closing it without firing
        // leaves the card untouched.
        BaseWindowSingleton<EmployeeFireWindow>.Instance.Show(EmployeeCard.Employee, (fired) =>
        {
            if (fired)
            {
                DisableCard();
            }
        });
    }

    public void UpdateForTutorial(bool isTutorial)
    {
        InfoButton.interactable = !isTutorial;
        ChangeShiftButton.interactable = !isTutorial;
    }

    public void UpdateShiftButtons()
    {
        // Worked case: on shift A with no move pending, or on B with a move pending, a press would
        // leave the employee on B, so the label offers B; every other case offers A.
        if ((EmployeeCard.Employee.Shift == Shifts.A && !EmployeeCard.Employee.IsMovingToOtherShift) ||
            (EmployeeCard.Employee.Shift == Shifts.B && EmployeeCard.Employee.IsMovingToOtherShift))
        {
            ChangeShiftButtonText.text = TextDatabase.GetLocalizedText("ChangeShiftButton").Trim().ToUpper() + " " + Shifts.B;
        }
        else
        {
            ChangeShiftButtonText.text = TextDatabase.GetLocalizedText("ChangeShiftButton").Trim().ToUpper() + " " + Shifts.A;
        }
    }

    private void Reset()
    {
        EmployeeCard = GetComponent<EmployeeCard>();
    }

    private void Start()
    {
        if (EmployeeCard.Employee.IsDeclaredDead || EmployeeCard.Employee.IsFired)
        {
            // Fired or declared-dead employees get a card that can no longer be selected or
            // clicked.
            GetComponent<Selectable>().interactable = false;
        }

        // The declare-dead button appears only for an employee who is dead but not yet declared
        // dead.
        DeclareDeadButton.gameObject.SetActive(EmployeeCard.Employee.IsDead && !EmployeeCard.Employee.IsDeclaredDead);

        // The employee whose Id matches InYourFaceCopId can never be fired from this card, nor one already fired.
        if (EmployeeCard.Employee.Id == GameParametersDatabase.Instance.InYourFaceCopId || EmployeeCard.Employee.IsFired)
        {
            FireButton.interactable = false;
        }
        else
        {
            FireButton.interactable = true;
        }
    }

    /// <summary>
    /// Disables the card and its fire button, greys it, and moves selection to the next sibling so
    /// focus does not stay on the disabled card; the parent navigator, if there is one, then
    /// rebuilds its links.
    /// </summary>
    private void DisableCard()
    {
        GetComponent<Button>().interactable = false;
        FireButton.interactable = false;
        EmployeeCard.GrayOutCard();
        LayoutUtils.SelectNextObjectInSiblings(transform);

        var groupNavigator = GetComponentInParent<UIGroupNavigation>();

        if (groupNavigator != null)
        {
            groupNavigator.ForceFixNavigation();
        }
    }
}
