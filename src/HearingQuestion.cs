/// <summary>
/// Wraps one hearing question's data, fetching its question and answer text from the localized text
/// database under keys built from the data's id, and applying the chosen answer's effects to the
/// global game state. Only key questions get icons, disabled options or effects, and each is chosen
/// by the answer code stored at the picked index. BlamesJack becomes true only when a key question
/// is answered with code 1.
/// </summary>
public class HearingQuestion {
    private HearingData data;

    public HearingQuestion(HearingData data) {
        this.data = data;
    }

    public string Question {
        get { return TextDatabase.GetLocalizedText(data.Id + "_QUESTION"); }
    }

    public int NumAnswers {
        get { return data.Answers.Count; }
    }

    public bool IsKey {
        get { return data.IsKey; }
    }

    public bool BlamesJack { get; private set; }

    // Returns false if the tile should be disabled (only for key question icons).
    public bool GetAnswerIcon(int index, out TotemIcons icon) {
        icon = TotemIcons.None;
        if (!IsKey) return true;

        SpecialEvent special = GameManager.State.SpecialEvents.Hearing;
        // The index picks a slot in data.Answers; the code stored there (1 to 4) drives the
        // switch, and any other code throws.
        int answer = data.Answers[index];
        switch (answer) {
        case 1:
            return true;
        case 2:
            // Blame options stay enabled only if the matching totem was bought for the hearing
            // event.
            icon = special.BlameMafiaIcon;
            return special.BoughtTotem == TotemTypes.BlameMafia;
        case 3:
            icon = TotemIcons.Letter;
            return true;
        case 4:
            icon = special.BlameOfficerIcon;
            return special.BoughtTotem == TotemTypes.BlameOfficer;
        default:
            throw new System.ApplicationException("Invalid answer index: " + answer);
        }
    }

    public string GetShortAnswer(int index) {
        int answer = data.Answers[index];
        // On key questions code 4 names the officer to blame through a format string instead of
        // using a per-question text key.
        if (IsKey && answer == 4) {
            return string.Format(TextDatabase.GetLocalizedText("HearingBlameOfficerAnswer"), GameManager.State.SpecialEvents.Hearing.OfficerToBlame.FullName);
        }
        // For example, id Q1 with code 3 looks up Q1_SHORT3.
        return TextDatabase.GetLocalizedText(data.Id + "_SHORT" + answer);
    }

    public string GetFullAnswer(int index) {
        int answer = data.Answers[index];
        return TextDatabase.GetLocalizedText(data.Id + "_FULL" + answer);
    }

    public void OnAnswerSelected(int index) {
        if (!IsKey) return;

        int answer = data.Answers[index];
        // Codes 2 and 3 add this question's loyalty amounts to the mafia or city hall, while code
        // 4 passes its amount to BlameOfficer; codes 2 to 4 also notify the newspapers.
        switch (answer) {
        case 1:
            BlamesJack = true;
            break;
        case 2:
            GameManager.State.Mafia.Loyalty += data.ML;
            GameManager.State.Newspapers.OnSpecialEventAction(data.EventId, EventActions.BlamedMafia);
            break;
        case 3:
            GameManager.State.CityHall.Loyalty += data.CHL;
            GameManager.State.Newspapers.OnSpecialEventAction(data.EventId, EventActions.BlamedCityHall);
            break;
        case 4:
            GameManager.State.SpecialEvents.BlameOfficer(data.TL);
            GameManager.State.Newspapers.OnSpecialEventAction(data.EventId, EventActions.BlamedOfficer);
            break;
        default:
            throw new System.ApplicationException("Invalid answer index: " + answer);
        }
    }
}
