/// <summary>
/// City Hall's special assignments; parsed by name from the "assignment" column of the special
/// assignment sheet.
/// </summary>
public enum SpecialAssignmentTypes
{
    FireAllBlacks,
    TakeCareOfCop,
    FireAllOldCops,
    HireAsianCops,
    EliminateRedMask,
    HireFemaleCops,
    ReplaceDetectives,
    Academy
}
