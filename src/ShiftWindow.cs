/// <summary>
/// The shift overview window of the police station; its toggles act only while it has focus.
/// </summary>
public class ShiftWindow : BaseWindow
{
}
