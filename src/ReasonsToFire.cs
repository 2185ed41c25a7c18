/// <summary>
/// Grounds for firing an employee legally; see ReasonsToFireExtensions.
/// </summary>
public enum ReasonsToFire
{
    DidntComeToWork,
    CameToWorkDrunk,
    TooOld,
    Failed3Assignments
}
