/*
 * Dispatch window for a crime. It enables cop slots up to the crime's limit, and enables the SWAT
 * and paddy wagon slots when the crime allows them. Opening can start a one-time tutorial on set
 * introduction days. Sending can be refused under the smart-ass rule: from a set day on, with team
 * loyalty at or below a limit, sending too few officers opens a warning window and blocks the
 * dispatch.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CrimeDispatchWindow : DispatchWindowSingletone<CrimeDispatchWindow>
{
    [SerializeField]
    GenericTutorialWindow CiPTutorialWindow;
    [SerializeField]
    GenericTutorialWindow PaddyWagonTutorialWindow;
    [SerializeField]
    SmartAssCopsWindow SmartAssWindow;

    Crime crime;

    protected override void OnInitialize(Assignment assignment)
    {
        // The crime is kept for OnSendPressed; the assignment is expected to be a Crime.
        crime = assignment as Crime;

        for (int i = 0; i < Slots.Length; i++)
        {
            Slots[i].SlotEnabled = (i < crime.MaxCops);
        }

        SwatSlot.SlotEnabled = crime.CanSendSwat;
        PaddyWagonSlot.SlotEnabled = crime.CanSendPaddyWagon;
    }

    protected override void OnOpen()
    {
        // The tutorial coroutine starts before the base OnOpen runs.
        StartCoroutine(ShowTutorial());

        base.OnOpen();
    }

    protected override bool OnSendPressed()
    {
        if (GameManager.State.Day >= GameParametersDatabase.Instance.SmartAssStartingDay &&
            GameManager.State.Employees.TeamLoyalty <= GameParametersDatabase.Instance.SmartAssMaxTL)
        {
            int idiotOfficersCount = 0;

            // Required officers by crime size: MaxCops above 5 needs 3, 2 to 5 needs 2, and 1 or
            // fewer needs none. Example: MaxCops 4 with one officer selected opens the warning.
            if (crime.MaxCops > 5)
            {
                idiotOfficersCount = 3;
            }
            else if (crime.MaxCops > 1)
            {
                idiotOfficersCount = 2;
            }

            var selectedResources = GetSelectedResources();
            var officers = selectedResources.FindAll(r => r.Type == ResourceTypes.Officer);

            if (officers.Count < idiotOfficersCount)
            {
                // The first officer is read by index, so this branch expects at least one selected
                // officer. The second officer is null when only one was sent.
                var firstEmployee = officers[0] as Employee;
                var secondEmployee = officers.Count > 1 ? officers[1] as Employee : null;

                // The card list is disabled while the warning is up, and ActivateCardList is
                // passed as the warning's close callback to bring it back.
                DeactivateCardList();
                SmartAssWindow.Show(firstEmployee, secondEmployee, ActivateCardList);

                // Returning false stops the send from going ahead.
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// The flag is kept per window instance, so each instance shows a tutorial at most once.
    /// </summary>
    bool tutorialShown;
    IEnumerator ShowTutorial()
    {
        if (!GameSettings.Current.Tutorial.IsEnabled || tutorialShown)
            yield break;

        // The introduction day is checked first, so if both days fall on the same day only the
        // first tutorial appears.
        if (GameManager.State.Day == GameParametersDatabase.Instance.GameIntroductionDay)
        {
            tutorialShown = true;
            CiPTutorialWindow.Show(() => ActivateCardList());
            yield return new WaitForSeconds(0.5f);
        }
        else if (GameManager.State.Day == GameParametersDatabase.Instance.PaddyWagonIntroductionDay &&
                    (Assignment as Crime).CanSendPaddyWagon)
        {
            tutorialShown = true;
            PaddyWagonTutorialWindow.Show(() => ActivateCardList());
            yield return new WaitForSeconds(0.5f);
        }
    }
}
