/*
 * Records the day's events, namely conference answers, an eliminated gang, a special event action
 * and a city hall assignment. InitializeNewDay uses the events recorded since the previous call to
 * choose one title for each newspaper type, and then clears them. Events must therefore be
 * recorded during a day so that they shape the next day's headlines. GetNewspaperTitle only works
 * after InitializeNewDay has filled the dictionary. Day 179 replaces three of the titles with text
 * that depends on the chosen assault plan.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class NewspaperManager
{
	[System.Serializable]
	public class ConferenceAnswer
	{
		public string ConferenceId;
		public int AnswerIndex; 
	}
	
	public List<ConferenceAnswer> ConferenceAnswers { get; set; }
	public string EliminatedGangId { get; set; }
	public string SpecialEventId { get; set; }
	public EventActions SpecialEventAction { get; set; }
	public string CHAssignmentId { get; set; }
	public bool CHLWasLow { get; set; }

	private Dictionary<NewspaperTypes, string> titlesDic = new Dictionary<NewspaperTypes, string>();
	/// <summary>
	/// Reused buffer: GetProbableTitles clears and returns this same list, so its contents are
	/// valid only until the next call.
	/// </summary>
	private List<string> probableTitles = new List<string>();

	public NewspaperManager()
	{
		ConferenceAnswers = new List<ConferenceAnswer>();
	}

	public void InitializeNewDay()
	{
		foreach (NewspaperTypes type in System.Enum.GetValues(typeof(NewspaperTypes)))
		{
			// Titles are chosen before the events are cleared below, so they reflect what happened
			// since the last call.
			titlesDic[type] = DeterminNewspaperTitle(type);
		}
		
		if (GameManager.State.Day == 179)
		{
			// Special case for the final day
			if (GameManager.State.Climax.AssaultPlan == AssaultPlans.SlaughterHouse)
			{
				titlesDic[NewspaperTypes.TheFact] = TextDatabase.GetLocalizedText("NewspaperTheFact179Rogers");
				titlesDic[NewspaperTypes.GoldenBird] = TextDatabase.GetLocalizedText("NewspaperGoldenBird179Rogers");
				titlesDic[NewspaperTypes.FreeburgTribune] = TextDatabase.GetLocalizedText("NewspaperFreeburgTribune179Rogers");
			}
			else
			{
				titlesDic[NewspaperTypes.TheFact] = TextDatabase.GetLocalizedText("NewspaperTheFact179Chaffe");
				titlesDic[NewspaperTypes.GoldenBird] = TextDatabase.GetLocalizedText("NewspaperGoldenBird179Chaffe");
				titlesDic[NewspaperTypes.FreeburgTribune] = TextDatabase.GetLocalizedText("NewspaperFreeburgTribune179Chaffe");
			}
		}

		ConferenceAnswers.Clear();
		EliminatedGangId = null;
		SpecialEventId = null;
		CHAssignmentId = null;
		SpecialEventAction = EventActions.None;
		// Snapshot of the city hall level state, so the low-level titles only qualify on a day
		// when the level has become low since this snapshot.
		CHLWasLow = GameManager.State.CityHall.IsCHLLowForNewspapers;
	}


	public string GetNewspaperTitle(NewspaperTypes paper)
	{
		return titlesDic[paper];
	}

	public void OnConferenceAnswer(string conferenceId, int answerIndex)
	{
		ConferenceAnswers.Add(new ConferenceAnswer()
		                      { 
			ConferenceId = conferenceId,
			AnswerIndex = answerIndex
		});
	}
	
	public void OnGangEliminated(string gangId)
	{
		EliminatedGangId = gangId;
	}
	
	public void OnSpecialEventAction(string specialEventId, EventActions action)
	{
		SpecialEventId = specialEventId;
		SpecialEventAction = action;
	}

	public void OnCHAssignmentSuccessful(string chAssignementId)
	{
		CHAssignmentId = chAssignementId;
	}

	private string DeterminNewspaperTitle(NewspaperTypes paper)
	{
		var probableTitles = GetProbableTitles(paper);
		
		if (probableTitles.Count == 0)
		{
			return GetDefaultTitle(paper);
		}

		if (probableTitles.Count == 1)
		{
			return probableTitles[0];
		}

		// Random.Range with int arguments excludes the upper bound, so any index from 0 to Count-1
		// can be picked.
		return probableTitles[UnityEngine.Random.Range(0, probableTitles.Count)];
	}

	private List<string> GetProbableTitles(NewspaperTypes paper)
	{
		probableTitles.Clear();

		var allTitles = NewspaperDatabase.Instance.GetTitlesOfNewspaper(paper);

		// select the title of the day if there's one
		for (int i = 0; i < allTitles.Count; i ++)
		{
			// Only the first title dated for the current day is taken.
			if (allTitles[i].Day == GameManager.State.Day)
			{
				probableTitles.Add(GetText(allTitles[i]));
				break;
			}
		}
		
		// choose a default title if there's none
		if (allTitles.Count == 0)
		{
			probableTitles.Add(GetDefaultTitle(paper));
		}

		// True only when the city hall level is low now and was not low at the start of the
		// previous day.
		bool chlLow = GameManager.State.CityHall.IsCHLLowForNewspapers && !CHLWasLow;

		// A dated title that also matches an event is added twice, which doubles its chance of
		// being picked.
		for (int i = 0; i < allTitles.Count; i++)
		{
			var item = allTitles[i];
			if (IsPossible(item, chlLow))
			{
				probableTitles.Add(GetText(item));
			}
		}

		return probableTitles;
	}

	private bool IsPossible(NewspaperData item, bool chlLow)
	{
		// Each check returns as soon as it matches, so a title needs only one matching event to
		// qualify.
		if (chlLow && item.CHLLow)
		{
			return true;
		}
		
		if (!string.IsNullOrEmpty(EliminatedGangId) && item.GangId == EliminatedGangId)
		{
			return true;
		}

		if (ConferenceAnswers.Count > 0 && !string.IsNullOrEmpty(item.ConferenceId))
		{
			for (int j = 0; j < ConferenceAnswers.Count; j++)
			{
				var answer = ConferenceAnswers[j];
				if (answer.ConferenceId == item.ConferenceId &&
					answer.AnswerIndex == item.ConferenceAnswer)
				{
					return true;
				}
			}
		}

		if (!string.IsNullOrEmpty(SpecialEventId) && 
			item.SpecialEventId == SpecialEventId && item.SpecialEventAction == SpecialEventAction)
		{
			return true;
		}

		if (!string.IsNullOrEmpty(CHAssignmentId) && item.CHAssignmentId == CHAssignmentId)
		{
			return true;
		}
		
		return false;
	}

	private string GetText(NewspaperData data)
	{
		// Localized text keys are the data ID followed by "_TEXT".
		return TextDatabase.GetLocalizedText(data.Id + "_TEXT");
	}
	
	private string GetDefaultTitle(NewspaperTypes paper)
	{
		return "Boring title: everything is OK";
	}
}
