using System;

/// <summary>
/// A set of good outcomes; None means none of them. BestResult is all three, so a result equals
/// BestResult only when nothing went wrong.
/// </summary>
[Flags]
public enum CrimeResults
{
    None = 0,
    OffenderCaught = 1,
    CiviliansUnharmed = 2,
    CopsUnharmed = 4,
    BestResult = OffenderCaught | CiviliansUnharmed | CopsUnharmed
}
