/// <summary>
/// The kind of option chosen in a text quest; None means no answer yet.
/// </summary>
public enum TextQuestAnswers
{
    None,
    Right,
    Neutral,
    Wrong
}
