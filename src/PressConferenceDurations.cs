/// <summary>
/// How long a press conference keeps Jack away from the shift.
/// </summary>
public enum PressConferenceDurations
{
    ThreeHours,
    WholeDay
}
