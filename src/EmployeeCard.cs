/*
 * Draws one employee's card, with name, professionalism, background, energy, badges, status icons
 * and death state, and keeps it in step with the Employee. Initialize fills every part and resets
 * the caches. Update then rechecks the parts that can change five times a second. Each setter
 * compares against a cached previous value, so a sprite is reassigned only when something changed.
 * A dead employee grays the card by swapping the material of its child Images, and TurnNormal
 * undoes that when the card is reused.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class EmployeeCard : MonoBehaviour
{
    [SerializeField]
    private TextMeshProUGUI SurnameText;

    [SerializeField]
    private TextMeshProUGUI ProfessionalismText;

    [Space(20f)]
    [SerializeField]
    private Image Background;

    [SerializeField]
    private Image Portrait;

    [SerializeField]
    private Image Badges;

    [SerializeField]
    private Image TopLeftIcon;

    [SerializeField]
    private GameObject DrunkIcon;

    [SerializeField]
    private GameObject SnitchIcon;

    [SerializeField]
    private Image EnergyLevel;

    [SerializeField]
    private GameObject NoEnergyGlow;

    [SerializeField]
    private GameObject DeadIcon;

    [SerializeField]
    private GameObject DeadSoul;

    [SerializeField]
    private Material GrayscaleMaterial;
    /// <summary>
    /// The -1 start values make the first SetEnergy or SetBadges call with any non-negative value
    /// apply.
    /// </summary>
    private int previousEnergy = -1;
    private int previousBadges = -1;
    /// <summary>
    /// Null means no background has been drawn yet; Initialize resets it so a reused card redraws.
    /// </summary>
    private PoliticalViewTypes? previousPoliticalViews;
    /// <summary>
    /// Shows the dead soul regardless of the day; reset on every Initialize.
    /// </summary>
    private bool forcedshowDeadSoul;
    private int previousProfessionalism;
    /// <summary>
    /// Starting at 1 makes the first Update refresh at once, since 1 is already past the 0.2 s
    /// interval.
    /// </summary>
    private float timeSinceUpdate = 1f;
    private bool grayedOut;

    public Employee Employee
    {
        get;
        private set;
    }

    public void Initialize(Employee employee)
    {
        // Runs first so a card reused from a dead employee loses its grayscale. SetDeathIcon below
        // grays it again if the new employee is dead.
        this.TurnNormal();

        this.Employee = employee;
        this.SurnameText.text = employee.Surname;
        this.ProfessionalismText.text = employee.Professionalism.ToString();
        this.previousProfessionalism = employee.Professionalism;
        this.previousPoliticalViews = null;
        this.SetBackground();
        this.SetEnergy(employee.Energy);
        this.SetBadges(employee.Badges);
        this.SnitchIcon.SetActive(employee.IsSnitch);
        this.DrunkIcon.gameObject.SetActive(employee.IsDrunk);
        this.SetDeathIcon();
        this.forcedshowDeadSoul = false;
        this.SetTopLeftIcon();
        this.Portrait.sprite = employee.Portrait;
        // mipMapBias is a property of the texture, so this sharpening affects every user of the
        // portrait texture, not just this card.
        this.Portrait.sprite.texture.mipMapBias = -0.5f;

        var button = GetComponent<Button>();
        // The button state is set from the employee each time, so a reused card does not keep the
        // previous state.
        if (button != null)
        {
            button.interactable = !employee.IsBeingQuestionedForInspection;
        }
    }



    [ContextMenu("Test Initialize")]
    public void TestInitialize()
    {
        Employee employee = new Employee();
        employee.Initialize("COP0001");
        this.Initialize(employee);
    }

    private void SetBackground()
    {
        PoliticalViewTypes knownPoliticalView = this.Employee.GetKnownPoliticalView(false);
        PoliticalViewTypes? previousView = this.previousPoliticalViews;
        // Redraws only when the view differs from the cached one. The null check matters because
        // GetValueOrDefault alone would match the enum's default value before anything was ever
        // drawn.
        if (knownPoliticalView == previousView.GetValueOrDefault() && previousView != null)
        {
            return;
        }
        // Any type other than Officer gets the detective backgrounds.
        if (this.Employee.Type == ResourceTypes.Officer)
        {
            switch (knownPoliticalView)
            {
                case PoliticalViewTypes.Neutral:
                    this.Background.sprite = EmployeeDatabase.Instance.CopBackgroundUnknow;
                    break;
                case PoliticalViewTypes.PoliticalView1:
                    this.Background.sprite = EmployeeDatabase.Instance.CopBackgroundPolitical1;
                    break;
                case PoliticalViewTypes.PoliticalView2:
                    this.Background.sprite = EmployeeDatabase.Instance.CopBackgroundPolitical2;
                    break;
            }
        }
        else
        {
            switch (knownPoliticalView)
            {
                case PoliticalViewTypes.Neutral:
                    this.Background.sprite = EmployeeDatabase.Instance.DetectiveBackgroundUnknow;
                    break;
                case PoliticalViewTypes.PoliticalView1:
                    this.Background.sprite = EmployeeDatabase.Instance.DetectiveBackgroundPolitical1;
                    break;
                case PoliticalViewTypes.PoliticalView2:
                    this.Background.sprite = EmployeeDatabase.Instance.DetectiveBackgroundPolitical2;
                    break;
            }
        }
        this.previousPoliticalViews = knownPoliticalView;
    }

    public void SetEnergy(int energy)
    {
        if (energy == previousEnergy)
        {
            return;
        }

        // energy is used directly as an index, so it must lie within EnergyLevels. Energy 0 also
        // lights the no-energy glow.
        this.EnergyLevel.sprite = EmployeeDatabase.Instance.EnergyLevels[energy];
        this.NoEnergyGlow.SetActive(energy == 0);
        this.previousEnergy = energy;
    }

    public void SetBadges(int badges)
    {
        if (badges == this.previousBadges)
        {
            return;
        }
        // Badges[badges] is assigned even for 0, but the image is then hidden.
        this.Badges.sprite = EmployeeDatabase.Instance.Badges[badges];
        this.Badges.gameObject.SetActive(badges > 0);

        // The snitch icon sits 20 units lower when the badge image is shown: y -69 without badges,
        // -89 with them.
        if (badges == 0)
        {
            this.SnitchIcon.GetComponent<RectTransform>().anchoredPosition = new Vector2(93f, -69f);
        }
        else
        {
            this.SnitchIcon.GetComponent<RectTransform>().anchoredPosition = new Vector2(93f, -89f);
        }

        this.previousBadges = badges;
    }

    private void SetTopLeftIcon()
    {
        // Checks run in priority order: fired first, then a shift move, then today's state.
        // Example: a fired cop who is also moving shift shows only the fired icon. An employee not
        // working today always gets an icon, falling back to home.
        bool active = false;
        if (this.Employee.IsFired)
        {
            this.TopLeftIcon.sprite = EmployeeDatabase.Instance.FiredIcon;
            active = true;
        }
        else if (this.Employee.IsMovingToOtherShift)
        {
            // The icon names the destination, so an employee now on shift A shows the to-B icon.
            if (this.Employee.Shift == Shifts.A)
            {
                this.TopLeftIcon.sprite = EmployeeDatabase.Instance.ToShiftBIcon;
            }
            else
            {
                this.TopLeftIcon.sprite = EmployeeDatabase.Instance.ToShiftAIcon;
            }
            active = true;
        }
        else if (this.Employee.IsWorkingToday)
        {
            if (this.Employee.IsGoingToAcademy)
            {
                this.TopLeftIcon.sprite = EmployeeDatabase.Instance.AcademyIcon;
                active = true;
            }
            else if (this.Employee.IsGoingToBarbecue)
            {
                this.TopLeftIcon.sprite = EmployeeDatabase.Instance.BarbecueIcon;
                active = true;
            }
            else if (this.Employee.IsFromOtherShift)
            {
                if (this.Employee.Shift == Shifts.A)
                {
                    this.TopLeftIcon.sprite = EmployeeDatabase.Instance.ShiftAIcon;
                }
                else
                {
                    this.TopLeftIcon.sprite = EmployeeDatabase.Instance.ShiftBIcon;
                }
                active = true;
            }
        }
        else
        {
            if (this.Employee.IsGoingToAcademy)
            {
                this.TopLeftIcon.sprite = EmployeeDatabase.Instance.AcademyIcon;
            }
            else if (this.Employee.IsGoingToBarbecue)
            {
                this.TopLeftIcon.sprite = EmployeeDatabase.Instance.BarbecueIcon;
            }
            else
            {
                this.TopLeftIcon.sprite = EmployeeDatabase.Instance.HomeIcon;
            }
            active = true;
        }
        // The icon stays hidden only for an employee working today who is not going to the academy
        // or barbecue and is not from the other shift.
        this.TopLeftIcon.gameObject.SetActive(active);
    }

    public void ForceShowDeadSoul()
    {
        this.forcedshowDeadSoul = true;
        // Reapplied now instead of waiting up to 0.2 s for Update.
        this.SetDeathIcon();
    }

    public void ShowInfo()
    {
        EmployeeInfoWindow.Instance.Show(this.Employee);
    }

    public void DeclareDead()
    {
        this.Employee.DeclareDead();
        // Also makes the card non-interactable.
        base.GetComponent<Selectable>().interactable = false;
    }

    private void Update()
    {
        if (this.Employee == null)
        {
            return;
        }
        this.timeSinceUpdate += Time.deltaTime;
        // Example: at 60 fps, about 12 frames pass between refreshes.
        if (this.timeSinceUpdate < 0.2f)
        {
            // Profile says this is a problem, but it really isn't. We are throttling this update to run 5 times per second
            return;
        }
        this.timeSinceUpdate = 0f;
        this.SetBackground();
        this.SetDeathIcon();
        // Update only turns the snitch icon on; a snitch flag that goes false shows only after the
        // next Initialize.
        if (this.Employee.IsSnitch)
        {
            this.SnitchIcon.SetActive(true);
        }
        this.SetTopLeftIcon();
        if (this.previousProfessionalism != this.Employee.Professionalism)
        {
            this.ProfessionalismText.text = this.Employee.Professionalism.ToString();
            this.previousProfessionalism = this.Employee.Professionalism;
        }
    }

    private void SetDeathIcon()
    {
        if (!this.Employee.IsDead)
        {
            this.DeadIcon.SetActive(false);
            this.DeadSoul.SetActive(false);
            return;
        }
        this.GrayOutCard();
        // The soul shows while the employee is not declared dead and either the soul is forced or
        // death came on an earlier day. Example: died on day 4, now day 5, not declared gives the
        // soul; on day 4 itself the dead icon shows; once declared, the dead icon always shows.
        bool showDeadSoul = !this.Employee.IsDeclaredDead && (this.forcedshowDeadSoul || this.Employee.DayDied < GameManager.State.Day);
        this.DeadSoul.SetActive(showDeadSoul);
        this.DeadIcon.SetActive(!showDeadSoul);
    }

    public void GrayOutCard()
    {
        // The flag makes the repeated calls from Update cheap after the first swap.
        if (this.grayedOut)
        {
            return;
        }
        this.grayedOut = true;
        // GetComponentsInChildren skips inactive children by default, so images inactive at this
        // moment keep their normal material.
        Image[] images = base.GetComponentsInChildren<Image>();
        for (int i = 0; i < images.Length; i++)
        {
            images[i].material = this.GrayscaleMaterial;
        }
    }

    public void TurnNormal()
    {
        if (!this.grayedOut)
        {
            return;
        }
        this.grayedOut = false;
        Image[] images = base.GetComponentsInChildren<Image>();
        for (int i = 0; i < images.Length; i++)
        {
            // A null material returns each Image to its default UI material.
            images[i].material = null;
        }
    }
}
