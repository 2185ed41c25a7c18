/*
 * Base for units sent to assignments, tracking trip progress as normalized timers that Update
 * advances. On the way out, TravelTimer follows the call's own timer. On the way back, it counts
 * down from 1 while TotalTravelTime runs from 1 toward 2. When it reaches 0, the call is cleared.
 * Subclasses supply Type and may change job points, which default to adding 0 and multiplying by
 * 1.
 */
using System;
using System.Xml.Serialization;

[Serializable]
public abstract class Resource
{
    protected Resource()
    {
    }

    [XmlIgnore]
    public virtual float TravelTimer { get; private set; }

    [XmlIgnore]
    public float TotalTravelTime { get; private set; }

    [XmlIgnore]
    public bool IsGoingBack { get; private set; }

    [XmlIgnore]
    public bool IsStayingOnCall { get; private set; }

    [XmlIgnore]
    public Assignment Call { get; private set; }

    [XmlIgnore]
    public bool IsBackup { get; private set; }

    [XmlIgnore]
    public virtual bool ShouldBeRemoved { get; private set; }

    [XmlIgnore]
    public abstract ResourceTypes Type { get; }

    public virtual float GetAdditiveJP(Assignment call)
    {
        return 0;
    }

    public virtual float GetMultiplicativeJP(Assignment call)
    {
        return 1;
    }

    public virtual void SendToCall(Assignment call)
    {
        Call = call;
        TravelTimer = 0.01f;
        IsGoingBack = false;
        IsBackup = false;
    }

    /// <summary>
    /// Send this unit to a call as a backup
    /// </summary>
    /// <param name="call"></param>
    public void ArrivedAsReinforcement(Assignment call)
    {
        Call = call;
        // A reinforcement starts at 1, already at the call, rather than travelling there.
        TravelTimer = 1;
        IsGoingBack = false;
        IsBackup = true;
    }


    public void GoBackInstantly()
    {
        Call = null;
        IsGoingBack = false;
        IsStayingOnCall = false;
        TravelTimer = 0;
        TotalTravelTime = 0;
    }

    public virtual void OnArrivedAtCall()
    {
    }

    public void GoBack()
    {
        // A unit told to stay ignores GoBack; only GoBackInstantly releases it.
        if (IsStayingOnCall) {
            return;
        }

        IsGoingBack = true;
        TravelTimer = 1;
        TotalTravelTime = 1;
    }

    public void Stay()
    {
        IsGoingBack = false;
        IsStayingOnCall = true;
        TravelTimer = 1;
        TotalTravelTime = 1;
    }

    public virtual void Update(float deltaTime)
    {
        if (Call == null) {
            return;
        }

        if (!IsGoingBack) {
            // Outbound progress is derived from the call's timer, not from deltaTime.
            TravelTimer = Call.TravelTimer / Call.TravelDuration;
            TotalTravelTime = TravelTimer;
        } else {
            // Computed before the decrement; for example, TravelTimer 0.25 gives 1.75.
            TotalTravelTime = 1 + (1 - TravelTimer);
            TravelTimer -= deltaTime / Call.TravelDuration;
            if (TravelTimer <= 0) {
                TravelTimer = 0;
                TotalTravelTime = 0;
                Call = null;
                IsGoingBack = false;
                MapSoundManager.OnCopsArrived();
            }
        }
    }
}
