/*
 * Fills the employee information window: the card, a name coloured by employee type, the hire date
 * and days served, assignment counts, political view, snitch details and an alcohol marker. Show
 * stores the employee and opens the window before Initialize writes every field, so each call
 * reflects the employee passed most recently.
 */
using System;
using TMPro;
using UnityEngine;

public class EmployeeInfoWindow : BaseWindowSingleton<EmployeeInfoWindow>
{
    [SerializeField]
    private EmployeeCard Card;

    [SerializeField]
    private TextMeshProUGUI Name;

    [SerializeField]
    private TextMeshProUGUI WorksSince;

    [SerializeField]
    private TextMeshProUGUI SuccessfulAssignments;

    [SerializeField]
    private TextMeshProUGUI FailedAssignments;

	[SerializeField]
	private GameObject SnitchObject;

    [SerializeField]
    private TextMeshProUGUI SnitchSince;

	[SerializeField]
	private TextMeshProUGUI PoliticalViews;

    [SerializeField]
    private GameObject AlcoholicProblemsObject;

    private Employee employee;

    public void Show(Employee employee)
    {
        this.employee = employee;

        Open();
        Initialize();
    }

    private void Initialize()
    {
        Card.Initialize(employee);

        Name.text = employee.FullName;
        // Detectives get the detective colour; every other type gets the cop colour.
        if (employee.Type == ResourceTypes.Detective)
        {
            Name.color = EmployeeDatabase.Instance.DetectiveNameColor;
        }
        else
        {
            Name.color = EmployeeDatabase.Instance.CopNameColor;
        }

        // Days count from 1, with day 1 falling on StartingDate itself; for example HireDay 3 maps
        // to StartingDate plus 2 days.
        DateTime hireDate = GameParametersDatabase.Instance.StartingDate.AddDays(employee.HireDay - 1);

        // Days served include the hire day: hired on day 3 and now on day 5 gives 3.
        WorksSince.text = String.Format(TextDatabase.GetLocalizedText("EmployeeWorksSince"), hireDate.ToString("MMM d"), GameManager.State.Day - employee.HireDay + 1);
        SuccessfulAssignments.text = employee.SuccessfulAssignments.ToString();
        FailedAssignments.text = employee.FailedAssignments.ToString();

        PoliticalViews.text = PoliticalViewTypesExtension.GetText(employee.GetKnownPoliticalView(false));

        SnitchObject.SetActive(employee.IsSnitch);
        // The snitch text is written only for snitches; for anyone else the whole object is
        // hidden, so stale text from a previous employee is never visible.
        if (employee.IsSnitch)
        {
            DateTime snitchHireDate = GameParametersDatabase.Instance.StartingDate.AddDays(employee.SnitchHireDay - 1);
            SnitchSince.text = String.Format(TextDatabase.GetLocalizedText("EmployeeSnitchSince"), snitchHireDate.ToString("MMM d"), TextFormatter.Money(GameParametersDatabase.Instance.SnitchSalary));
        }

		// The marker shows when the employee is drunk now or Alcoholism is above 20; exactly 20
		// does not count.
		AlcoholicProblemsObject.SetActive(employee.IsDrunk || employee.Alcoholism > 20f);
    }
}
