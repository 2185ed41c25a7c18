/*
 * A toggle card for one city hall request type. Each time it is enabled, it reloads its text,
 * ticks itself if the request is already in the city hall request list, and becomes usable only if
 * that request can be sent.
 */
using System;
using TMPro;
using UnityEngine;

public class CityHallRequestCard : ListUIItem
{
    public CityHallRequestTypes RequestType;

    [SerializeField]
    TextMeshProUGUI Title;
    [SerializeField]
    TextMeshProUGUI Description;
    [SerializeField]
    Animator Tick;

    bool isChecked;
    public bool IsChecked
    {
        get
        {
            return isChecked;
        }
        set
        {
            isChecked = value;
            // Setting the flag also drives the tick animation, so the two never drift apart.
            Tick.SetBool("IsVisible", isChecked);
        }
    }

    protected override void OnClick()
    {
        IsChecked = !IsChecked;
    }

    protected override void Awake()
    {
        base.Awake();
    }

    void OnEnable()
    {
        Title.text = RequestType.GetTitle();
        Description.text = RequestType.GetDescription();
        IsChecked = GameManager.State.CityHall.Requests.Contains(RequestType);
        IsInteractable = GameManager.State.CityHall.CanSendRequest(RequestType);
    }
}
