/// <summary>
/// Pairs an employee Id with a running count of correct frames credited to that detective.
/// </summary>
public class DetectiveAssist
{
    public string Id;
	public float Assist;

	public DetectiveAssist()
	{
	}
}
