/*
 * Asks whether an employee with an excuse may go home, shows the excuse, and reports the choice to
 * a callback as an integer when the window closes. Each button stores its code before closing, and
 * OnClose hands that code to the callback once.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class ComplaintWindow : BaseWindowSingleton<ComplaintWindow>
{
    [SerializeField]
    EmployeeCard EmployeeCard;
    [SerializeField]
    TextMeshProUGUI Message;
    [SerializeField]
    GameObject ComeTomorrowButton;

    System.Action<int> callback;

    int result;

    /// <summary>
    /// 0 - return home and complain tomorrow
    /// 1 - return home and be on time the next shift
    /// 2 - stay and work today
    /// </summary>
    public void Show(Employee employee, System.Action<int> callback)
    {
        this.callback = callback;
        // Defaults to staying, so a close without a button press reports 2.
        this.result = 2;
        Open();
        EmployeeCard.Initialize(employee);
        Message.text = GetMessage(employee);
        // Employees from another shift cannot pick the come-tomorrow option.
        ComeTomorrowButton.SetActive(!employee.IsFromOtherShift);
    }

    public void OnYes()
    {
        this.result = 0;
        Close();
    }

    public void OnYesButComeTomorrow()
    {
        this.result = 1;
        Close();
    }
    public void OnNo()
    {
        this.result = 2;
        Close();
    }

    protected override void OnClose()
    {
        var tempCallback = callback;
        if (tempCallback != null)
        {
            callback = null;
            tempCallback(this.result);
        }
    }

    string GetMessage(Employee employee)
    {
        // Checks run in priority order: tiredness, then drunkenness, then family trouble. An
        // employee matching none of them is not expected here.
        if(employee.Energy <= GameParametersDatabase.Instance.EmployeeTiredExcuseEnergyLevel)
        {
            return TextDatabase.GetLocalizedText("EmployeeTiredMessage");
        }
        if (employee.IsDrunk)
        {
            return TextDatabase.GetLocalizedText("EmployeeDrunkMessage");
        }
        if(employee.FamilyProblemSeverity > 0)
        {
            return GetFamilyProblemText(employee.FamilyProblemSeverity);
        }
        throw new System.ApplicationException("Why we opened complaint window for this employee?");
    }

    static string GetFamilyProblemText(int severity)
    {
        // Picks at random among the day-off reasons of exactly this severity and localizes its id
        // with a _TEXT suffix.
        var items = new List<string>();
        foreach(var item in DayOffReasonDatabase.Instance.Items)
        {
            if(item.Severity == severity)
            {
                items.Add(item.Id);
            }
        }
        string id = items[Random.Range(0, items.Count)];
        return TextDatabase.GetLocalizedText(id + "_TEXT");
    }
}
