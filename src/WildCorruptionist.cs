/*
 * Drives the minigame: it registers itself as the static Instance, shows the first screen and
 * rewrites the saved game state for the following day. It exposes the crosshair and screen flash
 * to screens, adds score, and steps through the serialized Screens array with GoToNextScreen,
 * stopping at the last one. GamOver shows the result and score, then waits for a button before
 * loading DayStart.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WildCorruptionist : MonoBehaviour {
    [SerializeField]
    GameObject Background;
    [SerializeField]
    WCCrossHair crossHair;
    [SerializeField]
    WCScreenFlash screenFlash;
    [SerializeField]
    WCScore Score;
    [SerializeField]
    GameObject YouWinText;
    [SerializeField]
    GameObject YouLoseText;
    [SerializeField]
    TMPro.TextMeshProUGUI ScoreText;
    [SerializeField]
    WCScreen[] Screens;
    int score;
    int currentScreen;

    public WCCrossHair CrossHair => this.crossHair;

    public WCScreenFlash ScreenFlash => this.screenFlash;

    public static WildCorruptionist Instance { get; private set; }

    public bool IsPaused { get; private set; }

    public void Pause() {
        CustomCursor.FadeIn();
        this.IsPaused = true;
        // A zero time scale also stalls every WaitForSeconds in the screen coroutines, since those
        // count scaled time.
        UnityEngine.Time.timeScale = 0;
    }

    public void Resume() {
        CustomCursor.FadeOut();
        this.IsPaused = false;
        UnityEngine.Time.timeScale = 1f;
    }

    public void GoToNextScreen(float duration) {
        // Calling this on the final screen does nothing, so currentScreen never passes Length - 1.
        if (this.currentScreen >= this.Screens.Length - 1) {
            return;
        }
        // The background is hidden in Start and comes on only at the first transition.
        this.Background.SetActive(true);
        this.Screens[this.currentScreen].Exit(duration);
        this.currentScreen++;
        this.Screens[this.currentScreen].Enter(duration);
    }

    public void AddScore(int value, Vector2 position) {
        this.score += value;
        this.Score.Show(value, position);
    }

    public void GamOver(bool playerWon) {
        if (playerWon) {
            // A win replaces whatever AddScore accumulated with a fixed total; a loss keeps the
            // accumulated score.
            this.score = 500000;
            this.YouWinText.SetActive(true);
        }
        else {
            this.YouLoseText.SetActive(true);
        }
        this.ScoreText.gameObject.SetActive(true);
        this.ScoreText.text = "Score: $" + this.score;
        this.StartCoroutine(this.GamOverCoroutine());
    }

    IEnumerator GamOverCoroutine() {
        // Only presses after this one-second delay count toward leaving the result.
        yield return new WaitForSeconds(1f);
        yield return new WaitUntil(() => {
            return InputManager.AnyButtonDown;
        });
        GameLevelManager.LoadLevel("DayStart", true, null);
    }

    void Start() {
        Instance = this;
        CustomCursor.FadeOut();
        this.Background.SetActive(false);
        for (int i = 0; i < this.Screens.Length; i++) {
            this.Screens[i].gameObject.SetActive(false);
        }
        this.currentScreen = 0;
        this.Screens[this.currentScreen].Enter(0f);
        ScreenFade.DistortionEnabled = true;
        InitializeDay();
    }

    void InitializeDay() {
        GameManager.InitializeNewDay();
        // Overrides the day set by InitializeNewDay with the one before ComaEndDay.
        GameManager.State.Day = GameParametersDatabase.Instance.ComaEndDay - 1;
        GameManager.State.IsForcedCheckPoint = true;
        GameManager.State.Jack.ClearMusicLibrary();
        var staff = ListRandomizer.Randomize(GameManager.State.Employees.Employees);
        // Detectives and fired, investigated or dead employees are dropped after shuffling, so the
        // picks below are random among the rest.
        staff.RemoveAll((Employee e) => { return e.Type == ResourceTypes.Detective || e.IsFired || e.IsUnderInvestigation || e.IsDead; });
        // Shuffled position decides the effect: indices 0 and 1 are killed, 2 and 3 get
        // professionalism times 0.7, index 4 times 1.5; with fewer than five eligible staff the
        // later effects are skipped.
        for (int i = 0; i < 5 && i < staff.Count; i++) {
            if (i < 2) {
                //Kill 2 random people
                staff[i].Kill();
                staff[i].DeclareDead();
                staff[i].HadFuneral = true;
                Debug.Log("Killed " + staff[i].FullName);
            }
            else if (i < 4) {
                //Make next 2 poeple unprofessional
                this.ChangeProfessionalism(staff[i], 0.7f);
            }
            else {
                //And make the next one professional
                this.ChangeProfessionalism(staff[i], 1.5f);
            }
        }
        GameManager.State.Employees.DeclareAllSoulsDead();
        GameManager.State.Employees.ClearFunerals();
        GameManager.State.Employees.Candidates.RefreshListIfNoCandidates();
        var candidateCollection = GameManager.State.Employees.Candidates;
        // A random candidate is hired onto a random shift only when the list is non-empty after
        // the refresh.
        if (candidateCollection.Count > 0) {
            string candidate = candidateCollection[UnityEngine.Random.Range(0, candidateCollection.Count)];
            var employee = new Employee();
            employee.Initialize(candidate);
            GameManager.State.Employees.Candidates.Hire(employee, ShiftsExtension.RandomShift);
            Debug.Log("Hired: " + employee.FullName + " to " + ShiftsExtension.GetText(employee.Shift));
        }
        // These checks only raise slots and loyalties to their minimum; higher values are kept.
        if (GameManager.State.Employees.CopSlots < GameManager.State.Employees.NumCops) {
            GameManager.State.Employees.CopSlots = GameManager.State.Employees.NumCops;
        }
        if (GameManager.State.Employees.DetectivesSlots < GameManager.State.Employees.NumDetectives) {
            GameManager.State.Employees.DetectivesSlots = GameManager.State.Employees.NumDetectives;
        }
        if (GameManager.State.Mafia.Loyalty < GameParametersDatabase.Instance.MafiaDissatisfactionThreshold) {
            GameManager.State.Mafia.Loyalty = GameParametersDatabase.Instance.MafiaDissatisfactionThreshold;
        }
        if (GameManager.State.CityHall.Loyalty < GameParametersDatabase.Instance.InitialCHL) {
            GameManager.State.CityHall.Loyalty = GameParametersDatabase.Instance.InitialCHL;
        }
        if (GameManager.State.Employees.TeamLoyalty < GameParametersDatabase.Instance.InitialTL) {
            GameManager.State.Employees.TeamLoyalty = GameParametersDatabase.Instance.InitialTL;
        }
        GameManager.State.LabourUnion.ClearComplaints();
    }

    void OnDestroy() {
        CustomCursor.FadeIn();
        ScreenFade.DistortionEnabled = false;
        // Restoring the time scale here keeps a pause from carrying into the next level.
        Instance = null;
        UnityEngine.Time.timeScale = 1f;
    }

    void ChangeProfessionalism(Employee employee, float coef) {
        int previous = employee.Professionalism;
        // Rounds to the nearest multiple of 5: 47 × 1.5 = 70.5, /5 = 14.1, rounds to 14, giving
        // 70; 50 × 0.7 = 35 stays 35.
        employee.Professionalism = Mathf.RoundToInt(previous*coef/5f) * 5;
        if (coef < 1f) {
            Debug.Log($"Decreased professionalism of {employee.FullName} from {previous} to {employee.Professionalism}");
        }
        else {
            Debug.Log($"Increase professionalism of {employee.FullName} from {previous} to {employee.Professionalism}");
        }
    }
}
