/// <summary>
/// Wraps one press-conference record: builds localized text keys from its Id, and on a chosen
/// answer adds that answer's CHL and ML values to city hall and mafia loyalty, then reports it to
/// the newspapers.
/// </summary>
public class ConferenceQuestion
{
	private PressConferenceData data;

	public ConferenceQuestion(PressConferenceData data)
	{
		this.data = data;
	}

	public string Question
	{
		get
		{
			return TextDatabase.GetLocalizedText(this.data.Id + "_QUESTION");
		}
	}

	public int NumAnswers
	{
		get
		{
			return this.data.Answers.Length;
		}
	}

	public string GetShortAnswer(int index)
	{
		return TextDatabase.GetLocalizedText(this.data.Id + "_SHORT" + (index + 1));
	}

	public string GetFullAnswer(int index)
	{
		return TextDatabase.GetLocalizedText(this.data.Id + "_FULL" + (index + 1));
	}

	/// <summary>
	/// Index is zero-based, but text keys and the newspaper report use index + 1, so index 0 reads
	/// "_SHORT1".
	/// </summary>
	public void OnAnswerSelected(int index)
	{
		GameManager.State.CityHall.Loyalty += this.data.Answers[index].CHL;
		GameManager.State.Mafia.Loyalty += this.data.Answers[index].ML;
		GameManager.State.Newspapers.OnConferenceAnswer(this.data.Id, index + 1);
	}
}
