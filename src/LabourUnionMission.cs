/*
 * A timed labour union job built from a LabourUnionData record. A trigger mission is the one that
 * unlocks the union, while regular missions pay money. Sending officers records illegal activity
 * on the union state. When officers arrive, the call is finished and a money window is shown,
 * after the union's introduction in the case of a trigger mission. Jack is paid only from that
 * window's callback.
 */
using UnityEngine;
using System.Collections.Generic;

public class LabourUnionMission : TimedAssignment 
{
    LabourUnionData data;

    public LabourUnionMission(LabourUnionData data, bool triggerMission)
    {
        this.data = data;
        // Id also keys the localized description, read as Id + "_TEXT".
        Id = data.Id;
        IsTriggerMission = triggerMission;
        Location = new Location(LocationDatabase.Instance[data.LocationId]);
        RemainingTime = data.Duration;
        Time = GameUtilities.DataTimeToGameTime(data.Time);
    }

    public override string Title
    {
        get
        {
            return TextDatabase.GetLocalizedText("LabourUnionMissionTitle");
        }
    }

    public override string Description
    {
        get
        {
            return TextDatabase.GetLocalizedText(Id + "_TEXT");
        }
    }

    public int NumCops
    {
        get
        {
            return data.NumCops;
        }
    }

    public int Money
    {
        get
        {
            return data.Money;
        }
    }

    public override Color Color
    {
        get
        {
            return GameParametersDatabase.Instance.LabourUnionColor;
        }
    }

    public override Color TextColor
    {
        get
        {
            return Color.white;
        }
    }

    public override string RemainingTimeText
    {
        get
        {
            // Trigger missions show no countdown text and are never critical, because they expire
            // only when the shift finishes.
            return IsTriggerMission ? string.Empty : base.RemainingTimeText;
        }
    }

    public override bool IsCritical
    {
        get
        {
            return IsTriggerMission ? false : base.IsCritical;
        }
    }

    public bool IsTriggerMission { get; private set; }

    public override bool TimedOut 
    {
        get
        {
            if (IsTriggerMission)
            {
                return GameManager.State.ShiftFinished;
            }
            else
            {
                // Regular missions also expire as soon as the union stops being available.
                return base.TimedOut || !GameManager.State.LabourUnion.IsAvailable;
            }
        }
    }

    public override SVGImporter.SVGAsset VectorImage
    {
        get
        {
            // The trigger flag selects the asset. Trigger missions load "LabourTriggerMission" and
            // regular missions load "LabourMission".
            return IsTriggerMission ? Resources.Load<SVGImporter.SVGAsset>("LabourUnion/LabourTriggerMission") : Resources.Load<SVGImporter.SVGAsset>("LabourUnion/LabourMission");
        }
    }

    public override bool CanDieOnTheRoad
    {
        get
        {
            return false; // If if would die, it would not have arrived
        }
    }

    /// <summary>
    /// Activity is reported on dispatch rather than arrival, so the 15-day HadRecentIllegalActivity
    /// window starts when officers are sent.
    /// </summary>
    public override void SendOfficers(List<Resource> resources)
    {
        base.SendOfficers(resources);
        GameManager.State.LabourUnion.ReportIllegalActivity();
    }

    protected override void OnOfficersArrived()
    {
        if (IsTriggerMission)
        {
            // Unlocking here stops ProcessMissions from adding further trigger missions and lets
            // regular ones be scheduled from the next day start.
            GameManager.State.LabourUnion.IsAvailable = true;
            ClickableBuildingSingleton<LabourUnionBuildingOnTheMap>.Instance.Enable();

            string title = TextDatabase.GetLocalizedText("LabourUnionStartMessageTitle");
            string message = TextDatabase.GetLocalizedText("LabourUnionStartMessageText");
            string from = TextDatabase.GetLocalizedText("LabourUnionChiefName");
            string buttonText = TextDatabase.GetLocalizedText("Proceed");

            // The money window opens only after the player proceeds from the introduction.
            BaseWindowSingleton<GenericMessageWithPortraitWindow>.Instance.Show(title, from, message, buttonText, "LabourUnion/LabourChief", () =>
                {
                    ShowMoneyMessage();
                });
        }
        else
        {
            string from = TextDatabase.GetLocalizedText("LabourUnionChiefName");
            // Regular missions queue a message instead, and opening that message shows the money
            // window.
            MessageList.Instance.AddNewMessage(Title, from, ShowMoneyMessage);
        }

        FinishCall(true, false);
    }

    void ShowMoneyMessage()
    {
        string text = TextDatabase.GetLocalizedText("LabourUnionMissionMoneyMessage");
        string from = TextDatabase.GetLocalizedText("LabourUnionChiefName");

        // Money is added to Jack only in the window's callback, not when the window is shown.
        BaseWindowSingleton<MoneyRecievedWindow>.Instance.Show(Title, from, text, "Messages/IllegalMoney", Money, "Sounds/Illegal Money", () =>
            {
                GameManager.State.Jack.Earn(Money);
            });
    }
}
