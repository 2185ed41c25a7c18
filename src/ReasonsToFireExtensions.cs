/*
 * Tests whether a firing reason applies to a given employee and gives that reason's localized
 * text. Reasons outside the four handled cases throw.
 */
using System;
using UnityEngine;

public static class ReasonsToFireExtensions
{

    public static bool IsTrueFor(this ReasonsToFire reason, Employee employee)
    {
        switch (reason) {
        case ReasonsToFire.DidntComeToWork:
            return employee.IsAbsentWitoutProperReason;
        case ReasonsToFire.CameToWorkDrunk:
            // Drunkenness from a side quest is not grounds for firing.
            return employee.IsDrunk && !employee.GotDrunkOnSideQuest;
        case ReasonsToFire.TooOld:
            return employee.Age == AgeGroups.Old;
        case ReasonsToFire.Failed3Assignments:
            // Three or more failures in a row qualify; for example, 3 does, 2 does not.
            return employee.FailedAssignmentsInARow >= 3;
        default:
            throw new ApplicationException("Invalid reason: " + reason);
        }
    }

    public static string GetText(this ReasonsToFire reason, Employee employee) 
    {
        switch (reason) {
        case ReasonsToFire.DidntComeToWork:
            return TextDatabase.GetLocalizedText("ReasonDidntComeToWork");
        case ReasonsToFire.CameToWorkDrunk:
            return TextDatabase.GetLocalizedText("ReasonCameToWorkDrunk");
        case ReasonsToFire.TooOld:
            return TextDatabase.GetLocalizedText("ReasonTooOld");
        case ReasonsToFire.Failed3Assignments:
            // The failures text has the employee's current streak count filled in.
            return String.Format(TextDatabase.GetLocalizedText("ReasonFailed3Assignments"), employee.FailedAssignmentsInARow);
        default:
            throw new ApplicationException("Invalid reason: " + reason);
        }
    }
}
