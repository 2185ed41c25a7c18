/// <summary>
/// Odd days map to shift A and even days to B, so day 3 gives A; NextShift toggles between them.
/// RandomShift gives A only for 51 to 99 of Range(0, 100), so B is picked slightly more often.
/// </summary>
public static class ShiftsExtension
{
	public static Shifts GetShift(this int day)
	{
		return day % 2 == 1 ? Shifts.A : Shifts.B;
    }

    public static Shifts NextShift(this Shifts shift)
    {
        return shift == Shifts.A ? Shifts.B : Shifts.A;
    }
    
    public static string GetText(this Shifts shift)
    {
        return string.Format(TextDatabase.GetLocalizedText("ShiftTitle"), shift);
    }

    public static Shifts RandomShift
    {
        get 
        { 
            return UnityEngine.Random.Range(0, 100) > 50 ? Shifts.A : Shifts.B;
        }
    }
}
