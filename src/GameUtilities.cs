/// <summary>
/// Converts an hour taken from data into hours since the current day's start; for example, 14 with
/// a start hour of 8 gives 6.
/// </summary>
public static class GameUtilities
{
	public static float DataTimeToGameTime(this float time)
	{
		return time - GameManager.State.DayStartHour;
	}
}
