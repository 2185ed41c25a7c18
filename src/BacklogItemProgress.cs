/// <summary>
/// Progress shown beside a backlog message; None hides the icon.
/// </summary>
public enum BacklogItemProgress
{
    None,
    InProgress,
    Success,
    Fail
}
