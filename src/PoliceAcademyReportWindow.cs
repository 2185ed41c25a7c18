/*
 * Reports an academy result for one employee and, on success, animates the change from the old
 * values to the new badges or professionalism. Show writes the old values into the Employee so the
 * card first shows them. A coroutine then fills the card and message, waits one second and plays
 * one animation. OnClose puts back the values the employee had when Show was called.
 */
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class PoliceAcademyReportWindow : BaseWindowSingleton<PoliceAcademyReportWindow>
{
    [SerializeField]
    private Image Image;

    [SerializeField]
    private TextMeshProUGUI Message;

    [SerializeField]
    private EmployeeCard card;

    [SerializeField]
    private BadgeAnimation BadgeAnimation;

    [SerializeField]
    private ProfessionalismAnimation ProfessionalismAnimation;
    private Employee employee;
    private bool success;
    private int originalBadges;
    private int originalP;

    public void Show(Employee employee, bool success, int oldBadge, int newBadge, int oldP, int newP)
    {
        this.employee = employee;
        this.success = success;

        if (success)
        {
            // The current values are saved first, because the next lines overwrite them and
            // OnClose restores them.
            this.originalBadges = employee.Badges;
            this.originalP = employee.Professionalism;
            employee.Badges = oldBadge;
            employee.Professionalism = oldP;
        }

        base.Open();
        // Runs as a coroutine so it can wait a second before animating.
        base.StartCoroutine(this.Initilize(newBadge, newP));
    }

    private IEnumerator Initilize(int newBadge, int newP)
    {
        this.card.Initialize(this.employee);
        if (this.success)
        {
            this.Image.sprite = Resources.Load<Sprite>("Messages/AcademySuccess");
            this.Message.text = string.Format(TextDatabase.GetLocalizedText("PoliceAcademySuccessMessage"), this.employee.FullName);
        }
        else
        {
            this.Image.sprite = Resources.Load<Sprite>("Messages/AcademyFail");
            this.Message.text = string.Format(TextDatabase.GetLocalizedText("PoliceAcademyFailureMessage"), this.employee.FullName);
        }

        yield return new WaitForSeconds(1f);

        if (success)
        {
            // When the badge count is unchanged, only professionalism animates, starting from the
            // shown value and moving by the difference. Example: oldP 40 and newP 45 animate from
            // 40 by 5.
            if (newBadge == employee.Badges)
            {
                this.ProfessionalismAnimation.InitializeAnimation(employee.Professionalism, newP - employee.Professionalism);
                this.ProfessionalismAnimation.PlayAnimation();
            }
            else
            {
                // On the badge path, the new values are written only when BadgeAnimation runs the
                // callback, and then the card is redrawn with them.
                this.BadgeAnimation.PlayAnimation(delegate
                {
                    this.employee.Badges = newBadge;
                    this.employee.Professionalism = newP;
                    this.card.Initialize(this.employee);
                });
            }
        }
    }

    protected override void OnClose()
    {
        base.OnClose();

        if (success)
        {
            // Restores the values saved in Show, replacing whatever the badge callback wrote.
            this.employee.Badges = this.originalBadges;
            this.employee.Professionalism = this.originalP;
        }
    }

}
