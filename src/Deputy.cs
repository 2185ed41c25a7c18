/*
 * Tracks the deputy's paid services and their delayed effects across days. The purchase methods
 * charge money through PayForService and record cop ids or flags, while CanBuyService is a
 * separate check of money and preconditions. InitializeNewDay resolves finished barbecues and
 * academy stays. It rolls academy outcomes at once but stores them, and StartTheDay then shows
 * those results together with fixed-day messages. InitializeNewDay must therefore run before
 * StartTheDay for a day's graduations to appear.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;

[Serializable]
public class Deputy
{
    /// <summary>
    /// Ids, not Employee references, are kept and resolved through the employee collection each new
    /// day.
    /// </summary>
    public List<string> CopsSentToAcademy { get; set; }
    public List<string> CopsSentToBarbecue { get; set; }

    /// <summary>
    /// Being private, this list is skipped by XmlSerializer, so stored results live only in memory
    /// until StartTheDay shows them.
    /// </summary>
    private List<AcademyResult> academyResults = new List<AcademyResult>();

    /// <summary>
    /// Kept out of saved XML and reset each new day. It blocks a second name purchase before the
    /// scheduled message sets KnowTheNames.
    /// </summary>
    [XmlIgnore] public bool BoughtTheNames { get; private set; }

    public Deputy()
    {
        CopsSentToAcademy = new List<string>();
        CopsSentToBarbecue = new List<string>();
    }

    public void InitializeNewDay()
    {
        BoughtTheNames = false;

        // Walking backwards lets RemoveAt drop entries without skipping the next one.
        for (var index = CopsSentToBarbecue.Count - 1; index >= 0; index--)
        {
            var employee = GameManager.State.Employees[CopsSentToBarbecue[index]];

            if (employee == null || employee.IsDead || employee.IsFired)
            {
                CopsSentToBarbecue.RemoveAt(index);
            }
            else if (employee.BarbecueDay == GameManager.State.Day - 1)
            {
                employee.Energy = 5;
                // The loyalty bonus is added once per returning cop, not once per barbecue.
                GameManager.State.Employees.TeamLoyalty += GameParametersDatabase.Instance.BarbecueTLBonus;
                CopsSentToBarbecue.RemoveAt(index);
            }
        }

        // On days with a press conference or hearing, academy returns are deferred; the cops stay
        // listed and are handled on a later day.
        if (!GameManager.State.PressConference.HasPressConference &&
            !GameManager.State.SpecialEvents.HasHearing)
        {
            for (var index = CopsSentToAcademy.Count - 1; index >= 0; index--)
            {
                var employee = GameManager.State.Employees[CopsSentToAcademy[index]];
                if (employee == null || employee.IsDead || employee.IsFired)
                {
                    CopsSentToAcademy.RemoveAt(index);
                }
                else if (!employee.IsGoingToAcademy)
                {
                    // The graduation outcome is rolled now in the AcademyResult constructor but
                    // only shown in StartTheDay.
                    academyResults.Add(new AcademyResult(employee));
                    CopsSentToAcademy.RemoveAt(index);
                }
            }
        }

        // Runs once, the day after the free-drinks bar start day announced in StartTheDay.
        if (GameManager.State.Day == GameParametersDatabase.Instance.BarWithFreeDrinksStartDay + 1)
        {
            // Candidates are living, unfired officers with no badges who are not under
            // investigation. Up to three random ones get Alcoholism 100, or fewer if fewer
            // qualify.
            var badOfficers = GameManager.State.Employees.Employees.FindAll(e => !e.IsDead && !e.IsFired && !e.IsUnderInvestigation && e.Badges == 0);
            badOfficers = badOfficers.Randomize();

            for (var i = 0; i < 3 && i < badOfficers.Count; i++)
            {
                badOfficers[i].Alcoholism = 100;
                Debug.Log(badOfficers[i].FullName + " is now a drunk.");
            }
        }
    }

    public void StartTheDay()
    {
        foreach (var result in academyResults)
        {
            result.ShowGraduationMessage();
        }

        // Clearing after display means each result is shown only once.
        academyResults.Clear();

        if (GameManager.State.Day == GameParametersDatabase.Instance.SmartAssStartingDay)
        {
            // The callback supplied by DoActionWhenStartingDay is passed on to the message
            // window's Show call.
            DayManager.Instance.DoActionWhenStartingDay(callback =>
            {
                var msgTitle = TextDatabase.GetLocalizedText("SmartAssDeputyMessageTitle");
                var msgText = TextDatabase.GetLocalizedText("SmartAssDeputyMessageText");
                var msgAuthor = TextDatabase.GetLocalizedText("DeputyName");
                BaseWindowSingleton<GenericMessageWindow>.Instance.Show(msgTitle, msgAuthor, msgText, "Messages/SmartAssCops", null, true, callback);
            });
        }

        if (GameManager.State.Day == GameParametersDatabase.Instance.BarWithFreeDrinksStartDay)
        {
            DayManager.Instance.DoActionWhenStartingDay(callback =>
            {
                var msgTitle = TextDatabase.GetLocalizedText("BarWithFreeDrinksTitle");
                var msgText = TextDatabase.GetLocalizedText("BarWithFreeDrinksMessage");
                var msgAuthor = TextDatabase.GetLocalizedText("DeputyName");
                BaseWindowSingleton<GenericMessageWindow>.Instance.Show(msgTitle, msgAuthor, msgText, "Messages/BarWithFreeDrinks", null, true, callback);
            });
        }
    }

    public bool CanBuyService(DeputyServices service)
    {
        // Money is checked first for every service, so an unaffordable service is refused even
        // when its other conditions hold.
        if (GameManager.State.Jack.Money < service.GetPrice())
        {
            return false;
        }

        switch (service)
        {
            case DeputyServices.PoliceAcademy:
                return true;
            case DeputyServices.Barbecue:
                return true;
            case DeputyServices.HireSnitch:
                return GameManager.State.Employees.Snitch.CanHireNewSnitch;
            case DeputyServices.BuyNames:
                // Names need a filed complaint and a scheduled interrogation, names not yet known,
                // and no purchase today. BuySilence then requires the names to be known and
                // silence not yet bought.
                return GameManager.State.LabourUnion.FiledAComplaint &&
                       GameManager.State.LabourUnion.IsInterrogationScheduled &&
                       !GameManager.State.LabourUnion.KnowTheNames &&
                       !BoughtTheNames;
            case DeputyServices.BuySilence:
                return GameManager.State.LabourUnion.FiledAComplaint &&
                       GameManager.State.LabourUnion.IsInterrogationScheduled &&
                       GameManager.State.LabourUnion.KnowTheNames &&
                       !GameManager.State.LabourUnion.SilenceBought;
            default:
                // Any value outside the five handled services throws.
                throw new ApplicationException("Invalid deputy service: " + service);
        }
    }

    /// <summary>
    /// With free set, payment is skipped. A numDays of 0 means the configured PoliceAcademyDays,
    /// and any nonzero value overrides it.
    /// </summary>
    public void SendToAcademy(Employee cop, bool free = false, int numDays = 0)
    {
        if (!free)
        {
            PayForService(DeputyServices.PoliceAcademy);
        }

        if (numDays == 0)
        {
            numDays = GameParametersDatabase.Instance.PoliceAcademyDays;
        }

        var academyStart = GameManager.State.Day + 1;
        // The stay counts from tomorrow; on day 10 with 3 days, AcademyEndDay is 14.
        cop.AcademyEndDay = academyStart + numDays;
        CopsSentToAcademy.Add(cop.Id);

        GameManager.State.CityHall.OnSentToAcademy(cop);
    }

    public void SendToBarbecue(List<Employee> cops)
    {
        // One price covers the whole group, however many cops are listed, including none.
        PayForService(DeputyServices.Barbecue);

        foreach (var cop in cops)
        {
            cop.BarbecueDay = GameManager.State.Day + 1;
            CopsSentToBarbecue.Add(cop.Id);
        }
    }

    public void HireAsSnitch(Employee employee)
    {
        PayForService(DeputyServices.HireSnitch);
        GameManager.State.Employees.Snitch.HireAsSnitch(employee);
    }

    public void BuyNames()
    {
        PayForService(DeputyServices.BuyNames);
        BoughtTheNames = true;
        // KnowTheNames is set only when the scheduled message's action runs, one in-game hour
        // later; until then BoughtTheNames blocks a repeat purchase.
        MessageList.Instance.ScheduleNewMessage(
            TextDatabase.GetLocalizedText("WitnessNamesTitle"),
            TextDatabase.GetLocalizedText("Deputy"),
            () =>
            {
                GameManager.State.LabourUnion.KnowTheNames = true;
                var text = TextDatabase.GetLocalizedText("WitnessNamesMessage");
                BaseWindowSingleton<GenericMessageWindow>.Instance.Show(TextDatabase.GetLocalizedText("WitnessNamesTitle"),
                    TextDatabase.GetLocalizedText("Deputy"),
                    text,
                    GameManager.State.LabourUnion.WitnessIds,
                    "Messages/WitnessNames");
            }, null, GameManager.State.HoursPassed + 1);
    }

    public void BuySilence()
    {
        PayForService(DeputyServices.BuySilence);
        GameManager.State.LabourUnion.BuyWitnessSilence();
    }

    private void PayForService(DeputyServices service)
    {
        // No affordability check happens here, so callers are expected to use CanBuyService first.
        GameManager.State.Jack.Spend(service.GetPrice());
    }

    /// <summary>
    /// Rolls and applies an academy outcome on construction and keeps the before/after badges and
    /// professionalism for the report window.
    /// </summary>
    private class AcademyResult
    {
        private Employee employee;
        private bool success;
        private int oldBadges;
        private int newBadges;
        private int oldP;
        private int newP;

        public AcademyResult(Employee cop)
        {
            employee = cop;
            DoGraduation();
        }

        private void DoGraduation()
        {
            // With a success chance of 70, a roll of 65.2 passes and 80.1 fails; a chance of 100
            // always passes.
            success = UnityEngine.Random.Range(0f, 100f) <= GameParametersDatabase.Instance.PoliceAcademySuccessChance;

            if (success)
            {
                GameManager.State.Employees.TeamLoyalty += GameParametersDatabase.Instance.PoliceAcademyTLBonus;

                oldBadges = employee.Badges;
                oldP = employee.Professionalism;

                // Below three badges the cop is promoted; at three or more a professionalism bonus
                // is given instead.
                if (employee.Badges < 3)
                {
                    employee.Promote();
                }
                else
                {
                    employee.Professionalism += GameParametersDatabase.Instance.PromotionProfessionalismBonusIf3Badges;
                }

                newBadges = employee.Badges;
                newP = employee.Professionalism;
            }
            else
            {
                // On failure the old and new badge and professionalism fields stay at 0 and are
                // passed to the report as they are.
                GameManager.State.Employees.TeamLoyalty += GameParametersDatabase.Instance.PoliceAcademyTLPenalty;
            }
        }

        public void ShowGraduationMessage()
        {
            MessageList.Instance.AddNewMessage(
                TextDatabase.GetLocalizedText("Deputy"),
                TextDatabase.GetLocalizedText("PoliceAcademyTitle"),
                () => BaseWindowSingleton<PoliceAcademyReportWindow>.Instance.Show(employee, success, oldBadges, newBadges, oldP, newP));
        }
    }
}
