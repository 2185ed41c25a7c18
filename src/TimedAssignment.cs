/*
 * Adds a countdown to an assignment. It ticks only while no officers are sent, drives the color
 * bands and the critical state, and on timeout calls FailBecauseNoCopsArrived once.
 */
using UnityEngine;

public class TimedAssignment : Assignment
{
	private bool failedBecauseOfTimeOut;

	public float RemainingTime { get; protected set; }

	public override Color Color
	{
		get
		{
			// With warning 60 and critical 30, a remaining time of 45 picks the second color, and
			// exactly 30 picks the third.
			if (RemainingTime > GameParametersDatabase.Instance.CrimeWarningTime)
				return GameParametersDatabase.Instance.CrimeColors[0];
			if (RemainingTime > GameParametersDatabase.Instance.CrimeCriticalTime)
				return GameParametersDatabase.Instance.CrimeColors[1];
			return GameParametersDatabase.Instance.CrimeColors[2];
		}
	}

	public override Color TextColor
	{
		get
		{
			if (RemainingTime > GameParametersDatabase.Instance.CrimeWarningTime)
				return GameParametersDatabase.Instance.CrimeTextColors[0];
			if (RemainingTime > GameParametersDatabase.Instance.CrimeCriticalTime)
				return GameParametersDatabase.Instance.CrimeTextColors[1];
			return GameParametersDatabase.Instance.CrimeTextColors[2];
		}
	}

	public virtual string RemainingTimeText
	{
		get
		{
			// 125.7 becomes "2:05": two whole sixties and 5 left over.
			return string.Format("{0}:{1:00}", Mathf.FloorToInt(RemainingTime / 60), Mathf.FloorToInt(RemainingTime % 60));
		}
	}

	public override bool IsCritical
	{
		get
		{
			return RemainingTime <= GameParametersDatabase.Instance.CrimeCriticalTime;
		}
	}

	public override bool TimedOut
	{
		get
		{
			return RemainingTime <= 0 || GameManager.State.ShiftFinished;
		}
	}

	protected override void OnUpdate(float deltaTime)
	{
		if (!OfficersSent && !TimedOut)
		{
			RemainingTime -= deltaTime;
			// Clamped so the countdown stops at zero.
			if (RemainingTime < 0)
				RemainingTime = 0;
		}

		// The flag keeps the failure from firing again on each update after the timeout.
		if (TimedOut && !OfficersSent && !IsCallFinished && !failedBecauseOfTimeOut)
		{
			failedBecauseOfTimeOut = true;
			FailBecauseNoCopsArrived();
		}
	}

	protected virtual void FailBecauseNoCopsArrived()
	{
	}
}
