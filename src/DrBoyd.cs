/*
 * Runs a menu-then-game scene that sets up a prepared day instead of a normal one. Awake shows the
 * menu, hides the game object and publishes the static Instance, and Start then rewrites the
 * shared GameManager state for that day. StartGame swaps from the menu to the game view after a
 * delay, and GamOver waits for any button before loading the "DayStart" level. Pause and Resume
 * work by setting Time.timeScale. OnDestroy undoes the global changes: the time scale, screen
 * distortion and Instance.
 */
using System.Collections;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Rewired;

public class DrBoyd : MonoBehaviour
{
    public static DrBoyd Instance { get; private set; }

    /// <summary>
    /// Only Pause and Resume change this, and it always matches whether Time.timeScale was set to
    /// 0.
    /// </summary>
    public bool IsPaused { get; private set; }

    public void StartGame()
    {
        StartCoroutine(StartGameCoroutine());
    }

    public void GamOver()
    {
        StartCoroutine(GamOverCoroutine());
    }

    public void Pause()
    {
        Time.timeScale = 0.0f;
        IsPaused = true;

    }

    public void Resume()
    {
        Time.timeScale = 1.0f;
        IsPaused = false;
    }

    IEnumerator StartGameCoroutine()
    {
        // WaitForSeconds runs on scaled time, so while paused (timeScale 0) this delay does not
        // advance.
        yield return new WaitForSeconds(1.0f);
        Menu.SetActive(false);
        Game.SetActive(true);

    }
    IEnumerator GamOverCoroutine()
    {
        yield return new WaitForSeconds(1.0f);
        // The delay before this wait keeps a button press that is still held from ending the
        // screen at once.
        yield return new WaitUntil(()=>InputManager.AnyButtonDown);
        GameLevelManager.LoadLevel("DayStart", true, null);
    }

    void Awake()
    {
        // Game and Menu are assigned in the inspector and must be non-null here.
        Game.SetActive(false);
        Menu.SetActive(true);
        Instance = this;
    }

	// Use this for initialization
	void Start ()
    {
        ScreenFade.DistortionEnabled = true;
        InitializeDay();
    }
	
	// Update is called once per frame
	void Update ()
    {
		
	}

    private void InitializeDay()
    {
        GameManager.InitializeNewDay();

        // Sets the day to the one just before the day the second blackout ends.
        GameManager.State.Day = GameParametersDatabase.Instance.SecondBlackoutEndDay - 1;

        GameManager.State.IsForcedCheckPoint = true;

        GameManager.State.Jack.ClearMusicLibrary();

        // Shuffled and filtered first, so the five affected employees are random non-detectives
        // who are still active and alive.
        List<Employee> all = GameManager.State.Employees.Employees.Randomize();
        all.RemoveAll(e => e.Type == ResourceTypes.Detective || e.IsFired || e.IsUnderInvestigation || e.IsDead);
        // Order decides each fate: indices 0–1 are killed, 2–3 drop to 70% professionalism and 4
        // rises to 150%; with fewer than five eligible employees the later groups are skipped.
        for (int i = 0; i < 5 && i < all.Count; i++)
        {
            if(i < 2) {
                //D + Gang kills two of them
                all[i].Kill();
                all[i].DeclareDead();
                all[i].HadFuneral = true;
                Debug.Log("Killed " + all[i].FullName);
            } else if (i < 4) {
                //Two others lose 30% of their professionalism
                ChangeProfessionalism(all[i], 0.7f);
            } else {
                //One excelent employee
                ChangeProfessionalism(all[i], 1.5f);
            }
        }
        GameManager.State.Employees.DeclareAllSoulsDead();
        GameManager.State.Employees.ClearFunerals();

        GameManager.State.Employees.Candidates.RefreshListIfNoCandidates();
        //Generate Mr Hare and "make him" employee
        CandidateCollection candidates = GameManager.State.Employees.Candidates;
        // Runs only if the refresh left at least one candidate; Random.Range with ints excludes
        // the upper bound, so the index is always valid.
        if(candidates.Count > 0) {
            string candidate = candidates[Random.Range(0, candidates.Count)];
            Employee hare = new Employee();
            hare.Initialize(candidate);
            GameManager.State.Employees.Candidates.Hire(hare, ShiftsExtension.RandomShift);
            Debug.Log("Hired: " + hare.FullName + " to " + ShiftsExtension.GetText(hare.Shift));
        }

        //Restore police resources
        if (GameManager.State.Employees.CopSlots < GameManager.State.Employees.NumCops)
        {
            GameManager.State.Employees.CopSlots = GameManager.State.Employees.NumCops;
        }
        if (GameManager.State.Employees.DetectivesSlots < GameManager.State.Employees.NumDetectives)
        {
            GameManager.State.Employees.DetectivesSlots = GameManager.State.Employees.NumDetectives;
        }

        //Increasw ML to prevent angry notes
        if(GameManager.State.Mafia.Loyalty < GameParametersDatabase.Instance.MafiaDissatisfactionThreshold) {
            GameManager.State.Mafia.Loyalty = GameParametersDatabase.Instance.MafiaDissatisfactionThreshold;
        }
        //Raise CHL to its initial value
        if (GameManager.State.CityHall.Loyalty < GameParametersDatabase.Instance.InitialCHL) {
            GameManager.State.CityHall.Loyalty = GameParametersDatabase.Instance.InitialCHL;
        }
        //Raise TL to its initial value
        if (GameManager.State.Employees.TeamLoyalty < GameParametersDatabase.Instance.InitialTL) {
            GameManager.State.Employees.TeamLoyalty = GameParametersDatabase.Instance.InitialTL;
        }

        GameManager.State.LabourUnion.ClearComplaints();
    }

    void OnDestroy()
    {
        CustomCursor.FadeIn();
        ScreenFade.DistortionEnabled = false;
        Instance = null;
        Time.timeScale = 1.0f;
    }

    private void ChangeProfessionalism(Employee employee, float coef)
    {
        int originalPR = employee.Professionalism;
        //Round professionalism to 5
        int newPR = Mathf.RoundToInt(originalPR * coef / 5)*5;
        employee.Professionalism = newPR;
        // A coef of exactly 1 is logged as an increase.
        if (coef < 1)
            Debug.Log("Decreased professionalism of " + employee.FullName + " from " + originalPR + " to " + employee.Professionalism);
        else
            Debug.Log("Increase professionalism of " + employee.FullName + " from " + originalPR + " to " + employee.Professionalism);
    }

    [SerializeField]
    private GameObject Menu;

    [SerializeField]
    private GameObject Game;

}
