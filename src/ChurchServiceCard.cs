/*
 * Binds a card to one church service: availability, title, description and price come from that
 * service and the church state, and confirming buys it and shows its purchase message.
 */
using System;
using UnityEngine;

public class ChurchServiceCard : ServiceCardBase
{
    [SerializeField]
    ChurchServices Service;

    protected override bool IsAvailable
    {
        get
        {
            return GameManager.State.Church.CanBuyService(Service);
        }
    }

    protected override String Title
    {
        get
        {
            return Service.GetTitle();
        }
    }

    protected override String Description
    {
        get
        {
            return Service.GetDescription();
        }
    }

    protected override int Price
    {
        get
        {
            return Service.GetPrice();
        }
    }

    protected override void OnYesClicked()
    {
        // Buys before showing the message, so the church state is updated first.
        GameManager.State.Church.BuyService(Service);
        ShowMessage(Service.GetBuyMessage());
    }

}
