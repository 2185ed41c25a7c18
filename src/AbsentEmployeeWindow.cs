/*
 * Shows a window listing one or more employees with a message, and runs the caller's callback once
 * it closes. The single-employee overload may skip the window and call back at once; the list
 * overload fills the card slots in order.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class AbsentEmployeeWindow : BaseWindowSingleton<AbsentEmployeeWindow>
{
    [SerializeField]
    EmployeeCard[] EmployeeCards;
    [SerializeField]
    TextMeshProUGUI Text;

    Action callback;
    public void Show(Employee employee, string message, Action callback)
    {
        // Employees heading to the academy or a barbecue get no window, but the callback still
        // runs so the caller's flow continues.
        if(employee.IsGoingToAcademy || employee.IsGoingToBarbecue)
        {
            if(callback != null)
            {
                callback();
            }
            return;
        }
        List<Employee> employees = new List<Employee>();
        employees.Add(employee);
        Show(employees, message, callback);
    }
    public void Show(List<Employee> employees, string message, Action callback)
    {
        this.callback = callback;
        Open();
        Text.text = message;
        // Cards beyond the list are hidden. Employees beyond the card count are not shown.
        for (int i = 0; i < EmployeeCards.Length; ++i)
        {
            if (i < employees.Count)
            {
                EmployeeCards[i].gameObject.SetActive(true);
                EmployeeCards[i].Initialize(employees[i]);
            }
            else
            {
                EmployeeCards[i].gameObject.SetActive(false);
            }
        }
    }


    protected override void OnClose()
    {
        var tempCallback = callback;
        if(tempCallback != null)
        {
            // The field is cleared before invoking, so a callback that calls Show again keeps its
            // new callback.
            callback = null;
            tempCallback();
        }
        
    }
}
