/*
 * Carries out one deputy service, chosen by the serialized Service, when the card's yes action
 * fires, and supplies the card's availability, title, description and price. The three personnel
 * services open CopSelectionWindow on the current shift with a filter, then act on the employees
 * picked in its callback and return with GoBack. The two purchase services show a message and buy
 * immediately.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DeputyServiceCard : ServiceCardBase
{
    [SerializeField]
    private DeputyServices Service;

    protected override void OnYesClicked()
    {
        switch (this.Service)
        {
            case DeputyServices.PoliceAcademy:
                // One slot. Only cops working today who are not already going to the barbecue or
                // the academy, and are neither fired nor dead, can be picked. The first pick is
                // sent to the academy with the arguments false and 0.
                CopSelectionWindow.Instance.Show(TextDatabase.GetLocalizedText("PoliceAcademyTitle"), TextDatabase.GetLocalizedText("PoliceAcademyHint"), 1, true, (Employee cop) => cop.IsWorkingToday && !cop.IsGoingToBarbecue && !cop.IsGoingToAcademy && !cop.IsFired && !cop.IsDead, delegate(List<Employee> cops)
                {
                    // The window also calls back with an empty list when it is closed without
                    // accepting; nothing is sent then, but GoBack still runs.
                    if (cops.Count > 0)
                    {
                        GameManager.State.Deputy.SendToAcademy(cops[0], false, 0);
                    }
                    this.GoBack();
                });
                return;
            case DeputyServices.Barbecue:
                // Up to three slots with the same filter as the academy, and the whole picked list
                // goes to the barbecue.
                CopSelectionWindow.Instance.Show(TextDatabase.GetLocalizedText("BarbecueTitle"), TextDatabase.GetLocalizedText("BarbecueHint"), 3, true, (Employee cop) => cop.IsWorkingToday && !cop.IsGoingToBarbecue && !cop.IsGoingToAcademy && !cop.IsFired && !cop.IsDead, delegate(List<Employee> cops)
                {
                    if (cops.Count > 0)
                    {
                        GameManager.State.Deputy.SendToBarbecue(cops);
                    }
                    this.GoBack();
                });
                return;
            case DeputyServices.HireSnitch:
                // This filter, unlike the two above, does not exclude cops going to the barbecue
                // or the academy.
                CopSelectionWindow.Instance.Show(TextDatabase.GetLocalizedText("HireSnitchTitle"), TextDatabase.GetLocalizedText("HireSnitchHint"), 1, true, (Employee cop) => cop.IsWorkingToday && !cop.IsFired && !cop.IsDead, delegate(List<Employee> cops)
                {
                    if (cops.Count > 0)
                    {
                        GameManager.State.Deputy.HireAsSnitch(cops[0]);
                    }
                    this.GoBack();
                });
                return;
            case DeputyServices.BuyNames:
                // The message is shown before the purchase is made, and no GoBack follows.
                this.ShowMessage(TextDatabase.GetLocalizedText("DeputyBuyNamesMessage"));
                GameManager.State.Deputy.BuyNames();
                return;
            case DeputyServices.BuySilence:
                this.ShowMessage(TextDatabase.GetLocalizedText("DeputyBuySilenceMessage"));
                GameManager.State.Deputy.BuySilence();
                return;
            default:
                // An enum value without a case here throws instead of doing nothing.
                throw new ApplicationException("Invalid service: " + this.Service);
        }
    }

    protected override bool IsAvailable
    {
        get
        {
            // Availability is decided per service by the deputy state.
            return GameManager.State.Deputy.CanBuyService(this.Service);
        }
    }

    protected override string Title
    {
        get
        {
            return DeputyServicesExtensions.GetTitle(this.Service);
        }
    }

    protected override string Description
    {
        get
        {
            return DeputyServicesExtensions.GetDescription(this.Service);
        }
    }

    protected override int Price
    {
        get
        {
            return DeputyServicesExtensions.GetPrice(this.Service);
        }
    }
}
