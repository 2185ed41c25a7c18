/// <summary>
/// A must stay 0: it is the default shift, and EmployeeCollection compares a shift with 0. The
/// names are parsed from the "preset" column and shown in the shift title.
/// </summary>
public enum Shifts
{
    A = 0,
    B
}
