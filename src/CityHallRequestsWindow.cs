/*
 * Lets the player tick city hall requests and send them. While a request may be sent, Update
 * enables Send only when some usable card is ticked; OnSendButton closes the window and sends
 * every ticked card's type.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CityHallRequestsWindow : BaseWindowSingleton<CityHallRequestsWindow>
{
    [SerializeField]
    Button SendButton;
    [SerializeField]
    TMPro.TextMeshProUGUI DaysNote;
    [SerializeField]
    TMPro.TextMeshProUGUI DaysLeftText;

    CityHallRequestCard[] cards;

    public override void Open()
    {
        base.Open();

        SendButton.interactable = false;
        // When sending is blocked, the days-left note is shown and Send stays disabled, since
        // Update returns early.
        DaysNote.gameObject.SetActive(!GameManager.State.CityHall.CanSendARequest);
        DaysLeftText.gameObject.SetActive(!GameManager.State.CityHall.CanSendARequest);
        if (!GameManager.State.CityHall.CanSendARequest)
        {
            DaysLeftText.text = string.Format(TextDatabase.GetLocalizedText("CityHallRequestDaysLeft"),GameManager.State.CityHall.DaysLeftToNextRequest);
        }

        // Cards are gathered on opening, and Update ignores frames before that.
        cards = transform.GetComponentsInChildren<CityHallRequestCard>();
    }

    protected override void Update()
    {
        base.Update();

        if (cards == null)
            return;

        if (!GameManager.State.CityHall.CanSendARequest)
            return;

        bool canSend = false;
        for(int i=0;i<cards.Length;i++)
        {
            if (cards[i].IsInteractable && cards[i].IsChecked)
            {
                canSend = true;
                break;
            }
        }
        SendButton.interactable = canSend;
    }

    public void OnSendButton()
    {
        Close();
        var requests = new List<CityHallRequestTypes>();
        for (int i = 0; i < cards.Length; i++)
        {
            // Adds every ticked card, whether or not it is interactable.
            if (cards[i].IsChecked)
                requests.Add(cards[i].RequestType);
        }
        GameManager.State.CityHall.SendARequest(requests);
    }
}
