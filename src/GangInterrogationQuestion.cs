/// <summary>
/// Wraps interrogation data: correctness comes straight from it, question and answer text are
/// looked up by Id plus a suffix on every read, and IsUsed is caller-set state.
/// </summary>
public class GangInterrogationQuestion {
	private GangInterrogationData data;
	public GangInterrogationQuestion(GangInterrogationData data) {
		this.data = data;
	}

	public bool IsRight {
		get {
			return data.IsRight;
		}
	}

	public string Question {
		get {
			return TextDatabase.GetLocalizedText(data.Id + "_QUESTION");
		}
	}

	public string Answer {
		get {
			return TextDatabase.GetLocalizedText(data.Id + "_ANSWER");
		}
	}

	public bool IsUsed {
		get;
		set;
	}
}
