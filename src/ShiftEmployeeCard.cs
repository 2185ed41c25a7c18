/*
 * Interactive card for one employee in a shift view, built on the EmployeeCard on the same object.
 * Start sets the card's interactability and buttons from the employee's flags. Promotion spends a
 * shared badge, plays a badge animation and redraws the card, holding exclusive input focus
 * meanwhile. Disabling a card moves selection to the next sibling and repairs the parent group's
 * navigation.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShiftEmployeeCard : MonoBehaviour
{
    [SerializeField]
    private Animator Animator;

    [SerializeField]
    private Button Button;

    [SerializeField]
    private BadgeAnimation BadgeAnimation;

    [SerializeField]
    private Button DeclareDeadButton;

    [SerializeField]
    private Button ComeToWorkTomorrowButton;

    private EmployeeCard card;

    private void Start()
    {
        // card is assigned here, so the public methods depend on Start having run.
        card = GetComponent<EmployeeCard>();
        if (card.Employee.IsDeclaredDead || card.Employee.IsFired)
        {
            DisableCard();
        }

        if (DeclareDeadButton != null)
        {
            DeclareDeadButton.gameObject.SetActive(card.Employee.IsDead && !card.Employee.IsDeclaredDead);
        }

        if (ComeToWorkTomorrowButton != null)
        {
            // True when IsFromOtherShift and IsMovingToOtherShift are equal, both false or both
            // true.
            ComeToWorkTomorrowButton.interactable =
                (!card.Employee.IsFromOtherShift && !card.Employee.IsMovingToOtherShift) ||
                (card.Employee.IsFromOtherShift && card.Employee.IsMovingToOtherShift);
        }
    }

    public void OrderToWorkTomorrow()
    {
        card.Employee.WorksExtra = true;
        DisableCard();
    }

    public void TryPromote()
    {
        // With no badges left, or on day 2 or earlier, a promotion attempt does nothing.
        if (GameManager.State.Badges == 0 || GameManager.State.Day <= 2)
        {
            return;
        }

        InputManager.GetExclusiveFocus(gameObject);
        // At 3 badges, or when the employee is not working today, the card shakes and focus is
        // released after the 0.6 s shake.
        if (card.Employee.Badges == 3 || !card.Employee.IsWorkingToday)
        {
            ShowShakeAnimation();
            this.InvokeAction(() =>
            {
                InputManager.ReleaseExclusiveFocus();
            }, 0.6f);
        }
        else
        {
            GameManager.State.Badges--;
            card.Employee.Promote();
            BadgeAnimation.PlayAnimation(() =>
            {
                card.Initialize(card.Employee);
                InputManager.ReleaseExclusiveFocus();
            });
        }
    }

    public void DoPromoteTutorial()
    {
        // The tutorial path promotes without spending a badge or taking input focus.
        card.Employee.Promote();
        BadgeAnimation.PlayAnimation(() =>
        {
            card.Initialize(card.Employee);
        });
    }

    public void ShowShakeAnimation()
    {
        // The Animator is enabled only for the shake and turned off again after 0.6 s.
        Animator.enabled = true;
        Animator.SetTrigger("Shake");
        this.InvokeAction(() => {
            Animator.enabled = false;
        }, 0.6f);
    }

    public void DisableCard()
    {
        Button.interactable = false;
        LayoutUtils.SelectNextObjectInSiblings(transform);
        UIGroupNavigation nav = GetComponentInParent<UIGroupNavigation>();
        if (nav != null)
        {
            nav.ForceFixNavigation();
        }
    }

    private void Reset()
    {
        Animator = GetComponent<Animator>();
        Button = GetComponent<Button>();
    }
}
