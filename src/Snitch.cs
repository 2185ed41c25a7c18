/*
 * Handles the informant chosen from the staff. StartTheDay re-finds the snitch, then in order
 * rolls a kill chance that grows each day, pays or loses the snitch on pay day, warns on falling
 * loyalty, and announces the political struggle. TLChanged, called by the TeamLoyalty setter,
 * reruns only the warning check. KillChance and TLWasLow carry state from one day to the next.
 */
using UnityEngine;
using System;
using Rewired;

[Serializable]
public class Snitch
{
    public Employee CurrentSnitch { get; set; }

    public bool HaveSnitch
    {
        // The employee must also still carry the IsSnitch flag.
        get { return CurrentSnitch != null && !CurrentSnitch.IsDead && !CurrentSnitch.IsFired && CurrentSnitch.IsSnitch; }
    }

    public bool CanHireNewSnitch
    {
        get { return (!HaveSnitch); }
    }

    public bool IsPayDay
    {
        // True on days 1, 8, 15 and so on.
        get { return (GameManager.State.Day % 7 == 1); }
    }

    public float KillChance { get; set; }

    public bool TLWasLow { get; set; }
    public bool TLIsLow
    {
        // Strictly below the threshold counts as low.
        get { return GameManager.State.Employees.TeamLoyalty < GameParametersDatabase.Instance.TLThresholdForSnitchWarning; }
    }

    public void StartTheDay()
    {
       // Recomputed daily so a snitch who died or was fired is dropped; only the first matching
       // employee is kept.
       CurrentSnitch = null;
        for (int i = 0; i < GameManager.State.Employees.Count; i++) {
            Employee e = GameManager.State.Employees.Employees[i];
            if (e.IsSnitch && !e.IsDead && !e.IsFired) {
                CurrentSnitch = e;
                break;
            }
        }

        DoKill();
        DoPayDay();
        DoWarnings();
        DoPoliticalStruggleMessage();
    }

    public void TLChanged()
    {
        DoWarnings();
    }

    public void HireAsSnitch(Employee employee)
    {
        CurrentSnitch = employee;
        employee.IsSnitch = true;
		employee.SnitchHireDay = GameManager.State.Day;
        // A new snitch starts with zero kill chance.
        KillChance = 0;
    }

    void DoKill()
    {
        if (CanHireNewSnitch) {
            return;
        }

        KillChance += GameParametersDatabase.Instance.SnitchKillChanceIncreaseEachDay;

        // Range(0, 100) on ints yields 0 to 99, so a KillChance of 15 kills when the roll is 0 to
        // 14, a 15% chance.
        if (UnityEngine.Random.Range(0, 100) < KillChance) {
            CurrentSnitch.Kill();
            var employee = CurrentSnitch;

            string message = String.Format(TextDatabase.GetLocalizedText("SnitchKilledMessage"), CurrentSnitch.FullName);

            MessageList.Instance.AddNewMessage(TextDatabase.GetLocalizedText("SnitchKilledMessageShort"), TextDatabase.GetLocalizedText("SnitchMessageFrom"),
                                       () => {
                BaseWindowSingleton<EmployeeDiedWindow>.Instance.Show(TextDatabase.GetLocalizedText("SnitchMessageTitle"), message, "Messages/Snitch/SnitchKilled", employee);
            });
        }
    }

    void DoPayDay()
    {
        if (CanHireNewSnitch || !IsPayDay) {
            return;
        }

        // If there is enough money, the salary is paid and a payday message is queued. Otherwise
        // the snitch loses the flag and is dropped.
        if (GameManager.State.Jack.Money >= GameParametersDatabase.Instance.SnitchSalary) {
            GameManager.State.Jack.Spend(GameParametersDatabase.Instance.SnitchSalary);
        

        MessageList.Instance.AddNewMessage(TextDatabase.GetLocalizedText("SnitchPayDayMessageShort"), TextDatabase.GetLocalizedText("SnitchMessageFrom"),
                                           () =>
        {
            string message = String.Format(TextDatabase.GetLocalizedText("SnitchPayDayMessage"), TextFormatter.Money(GameParametersDatabase.Instance.SnitchSalary));
            BaseWindowSingleton<GenericMessageWindow>.Instance.Show(TextDatabase.GetLocalizedText("SnitchMessageTitle"), TextDatabase.GetLocalizedText("SnitchMessageFrom"), message, "Messages/Snitch/SnitchPayday");
        });
        } else {
            CurrentSnitch.IsSnitch = false;
            CurrentSnitch = null;

            MessageList.Instance.AddNewMessage(TextDatabase.GetLocalizedText("SnitchNotPaidMessageShort"), TextDatabase.GetLocalizedText("SnitchMessageFrom"),
                                               () =>
            {
                BaseWindowSingleton<GenericMessageWindow>.Instance.Show(TextDatabase.GetLocalizedText("SnitchMessageTitle"), TextDatabase.GetLocalizedText("SnitchMessageFrom"), TextDatabase.GetLocalizedText("SnitchNotPaidMessage"), "Messages/Snitch/SnitchNoMoney");
            });
        }
    }

    void DoWarnings()
    {

        // With no MessageList yet, nothing is sent and TLWasLow is left as it was.
        if (MessageList.Instance == null) {
            return;
        }

        // Warnings need both a snitch and recent illegal activity; returning here also leaves
        // TLWasLow unchanged.
        if (CanHireNewSnitch || !GameManager.State.LabourUnion.HadRecentIllegalActivity) {
            return;
        }
             
        // Warns only when loyalty moves from not low to low, not on every low day.
        if (!TLWasLow && TLIsLow) {
            MessageList.Instance.AddNewMessage(TextDatabase.GetLocalizedText("SnitchStaffWarningMessageShort"), TextDatabase.GetLocalizedText("SnitchMessageFrom"),
                                               () =>
            {
                BaseWindowSingleton<GenericMessageWindow>.Instance.Show(TextDatabase.GetLocalizedText("SnitchMessageTitle"), TextDatabase.GetLocalizedText("SnitchMessageFrom"), TextDatabase.GetLocalizedText("SnitchStaffWarningMessage"), "Messages/Snitch/SnitchWarning", null, true);
            });
        }

        TLWasLow = TLIsLow;
    }

    void DoPoliticalStruggleMessage()
    {
        // Fires only on that exact day.
        if (GameManager.State.Day == GameParametersDatabase.Instance.PoliticalStruggleStartDay) {
            DayManager.Instance.DoActionWhenStartingDay((callback) => {
                string title = TextDatabase.GetLocalizedText("PoliticalStruggleTitle");
                string message = TextDatabase.GetLocalizedText("PoliticalStruggleMessage");

                BaseWindowSingleton<GenericMessageWindow>.Instance.Show(title, string.Empty, message, "Messages/Political Struggle", string.Empty, true, callback);
            });
        }
    }
}
