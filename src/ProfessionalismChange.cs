/*
 * Applies a professionalism change to a cop as it is built, recording the old value and the
 * clamped change. It also updates success and failure counts, and raises alcoholism tendency when
 * anyone died.
 */
using UnityEngine;

public struct ProfessionalismChange
{
    public int Original;
    public int Change;

    public ProfessionalismChange(Employee cop, int change, bool anyoneDied)
    {
        Original = cop.Professionalism;
        // The lower clamp keeps professionalism at or above MinProfessionalism. Example: at 12
        // with a minimum of 10, a change of -5 becomes -2. A change of zero counts as a failure.
        Change = change = Mathf.Clamp(change, GameParametersDatabase.Instance.MinProfessionalism - cop.Professionalism, int.MaxValue);
        cop.Professionalism += change;
        if (change > 0)
        {
            cop.SuccessfulAssignments++;
            cop.FailedAssignmentsInARow = 0;
        }
        else
        {
            cop.FailedAssignments++;
            cop.FailedAssignmentsInARow++;
        }

        if (anyoneDied)
        {
            cop.AlcoholismTendency += GameParametersDatabase.Instance.CrimeDeathTendencyChange;
        }
    }
}
