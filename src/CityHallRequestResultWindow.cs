/*
 * Shows city hall's verdict on a queue of requests, one at a time. Show takes the first request
 * off the caller's list, and an approval executes it and shows the approve message. Closing opens
 * the follow-up screen for an approved request, then shows the next one; after the last, the
 * callback runs.
 */
using TMPro;
using UnityEngine;
using System.Collections.Generic;
using System;
using UnityEngine.UI;

public class CityHallRequestResultWindow : BaseWindowSingleton<CityHallRequestResultWindow>
{
    [SerializeField]
    TextMeshProUGUI Title;
    [SerializeField]
    Image Image;
    [SerializeField]
    TextMeshProUGUI RequestTitle;
    [SerializeField]
    TextMeshProUGUI Message;
    [SerializeField]
    GameObject ProceedButton;
    [SerializeField]
    GameObject CloseButton;

    Action closedCallback;
    List<CityHallRequestTypes> requests;
    CityHallRequestTypes request;
    bool approved;

    public void Show(List<CityHallRequestTypes> requests, bool approved, Action callback = null)
    {
        closedCallback = callback;
        this.requests = requests;
        // Takes and removes the head of the list, so the list passed in is consumed in place and
        // must hold at least one request.
        this.request = requests[0];
        this.requests.RemoveAt(0);
        this.approved = approved;

        Open();

        Initialize();
    }

    void Initialize()
    {
        RequestTitle.text = request.GetTitle();
        if (approved)
        {
            // A SWAT upgrade is not executed here; the upgrade window opened on close applies it
            // when an item is picked.
            if (request != CityHallRequestTypes.SwatUpgrade)
                request.ExecuteRequest();

            Title.text = TextDatabase.GetLocalizedText("CityHallRequestApproved");
            Image.sprite = Resources.Load<Sprite>("Messages/RequestApproved");
            // Any {0} in the approve message is filled with Jack's current salary, read after the
            // request ran.
            Message.text = string.Format(request.GetApproveMessage(),TextFormatter.Money(GameManager.State.Jack.Salary));
            ProceedButton.SetActive(true);
            CloseButton.SetActive(false);
        }
        else
        {
            Title.text = TextDatabase.GetLocalizedText("CityHallRequestDenied");
            Image.sprite = Resources.Load<Sprite>("Messages/RequestDenied");
            Message.text = TextDatabase.GetLocalizedText("CityHallRequestDeniedMessage");
            ProceedButton.SetActive(false);
            CloseButton.SetActive(true);
        }
    }

    protected override void OnClose()
    {
        // Null only if the window closes without Show ever having been called.
        if (requests == null)
            return;

        if (approved)
        {
            switch(request)
            {
                case CityHallRequestTypes.NewOfficer:
                    BaseWindowSingleton<PoliceStationWindow>.Instance.ShowLabourMarket();
                    break;
                case CityHallRequestTypes.NewDetective:
                    BaseWindowSingleton<PoliceStationWindow>.Instance.ShowLabourMarket();
                    break;
                case CityHallRequestTypes.SwatUpgrade:
                    BaseWindowSingleton<SwatUpgradeWindow>.Instance.Open();
                    break;
                case CityHallRequestTypes.SalaryIncrease:
                    break;
                default:
                    throw new ApplicationException("Invalid City Hall request: " + request);
            }
        }

        // Reopens for the next request with the same verdict. For example, approved [NewOfficer,
        // SalaryIncrease] shows the labour market after the first and the salary message next,
        // then runs the callback.
        if (requests.Count > 0)
            Show(requests, approved, closedCallback);
        else if (closedCallback != null)
        {
            // Cleared before the call, so a close triggered inside the callback cannot run it
            // twice.
            var temp = closedCallback;
            closedCallback = null;
            temp();
        }
    }

}
