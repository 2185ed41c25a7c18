/// <summary>
/// What a day of investigating brings: clue frames found, correct and incorrect, or a dead
/// detective. Investigation lists them in this order against the case's score thresholds.
/// </summary>
public enum InvestigationResults
{
    Brings3Correct,
    Brings2Correct1Incorrect,
    Brings1Correct2Incorrect,
    Brings3Incorrect,
    DetectiveDies
}
