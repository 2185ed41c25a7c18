/*
 * Handles main menu actions and startup. Each action sets its own flag on first use, so repeated
 * presses do nothing; a new game asks for confirmation when a save exists and clears its flag if
 * declined. Start shows credits according to settings and enables continue and load only when a
 * save exists. It runs the performance test once on desktop players, then picks act 1, 2 or 3
 * music from the day after the last save.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class MainMenu: MonoBehaviour
{
    [SerializeField]
    private Button ContinueButton;
    [SerializeField]
    private Button LoadButton;
    [SerializeField]
    private Button CreditsButton;

	[SerializeField]
	private AudioSource MusicSource;

	[SerializeField]
	private AudioClip Act1Music;
	[SerializeField]
	private AudioClip Act2Music;
	[SerializeField]
	private AudioClip Act3Music;

    [SerializeField]
    private PerformanceTestWindow PerformanceTestWindow;

    private bool startingNewGame;
    private bool isContinuing;
    private bool loadingCredits;
    private bool exiting;

    public void NewGame()
    {
        if (startingNewGame)
        {
            return;
        }

        startingNewGame = true;
        if (GameManager.CanLoad)
        {
            BaseWindowSingleton<ConfirmationWindow>.Instance.Show(TextDatabase.GetLocalizedText("NewGameConfirmation"), (bool accepted) =>
            {
                if (accepted)
                {
                    StartNewGame();
                }
                else
                {
                    startingNewGame = false;
                }
            });
        }
        else
        {
            StartNewGame();
        }
    }
	
	/// <summary>
	/// Game state is reset through the callback handed to LoadLevel rather than before the call.
	/// </summary>
	private void StartNewGame()
	{
		GameLevelManager.LoadLevel("DayStart", false, () =>
		{
			GameManager.NewGame();
		});
	}

    public void Continue()
    {
        if (isContinuing)
        {
            return;
        }

        isContinuing = true;
        // Continue passes 0 to LoadDay, whereas the load window passes a save's day or -1.
        GameLevelManager.LoadDay(0);
    }

    public void LoadCredits()
    {
        if (loadingCredits)
        {
            return;
        }

        loadingCredits = true;
        GameLevelManager.LoadLevel("Credits");
    }

	public void ExitGame()
	{
		if (exiting)
		{
			return;
		}

		exiting = true;

        ScreenFade.FadeOut(() =>
        {
            Application.Quit();
        });
	}

    IEnumerator Start()
    {
        CreditsButton.gameObject.SetActive(GameSettings.Current.CreditsEnabled);

        ContinueButton.interactable = LoadButton.interactable = GameManager.CanLoad;

        // Resets the load button's navigation group after the interactable changes above,
        // reactivating it with firstMove set.
        LoadButton.GetComponentInParent<UIGroupNavigation>().Deactivate();
        LoadButton.GetComponentInParent<UIGroupNavigation>().Activate(firstMove: true);

		Application.targetFrameRate = 60;

        var platform = Application.platform;
        // Only standalone desktop players run the performance test; in the editor and on other
        // platforms the wait is skipped.
        if (platform == RuntimePlatform.OSXPlayer || platform == RuntimePlatform.WindowsPlayer || platform == RuntimePlatform.LinuxPlayer)
        {
            bool wating = false;
            if (!GameSettings.Current.DonePerformaceTest)
            {
                wating = true;
                PerformanceTestWindow.Show(() =>
                {
                    wating = false;
                });
            }
            // If the test is already done, the flag is false and the wait ends at its first check.
            yield return new WaitWhile(() => wating);
        }

		var lastDay = 0;

		if (GameManager.CanLoad)
		{
			// For example, a save with Day 9 gives 10, which selects act 2 music if ComaEndDay is
			// 10 or less and SecondBlackoutEndDay is above 10. With no save the value is 0.
			lastDay = GameManager.GameSave.LastDay.Day + 1;
		}

		// Thresholds are checked from the highest down, so the latest act reached wins.
		if (lastDay >= GameParametersDatabase.Instance.SecondBlackoutEndDay)
		{
			MusicSource.clip = Act3Music;
		} else if (lastDay >= GameParametersDatabase.Instance.ComaEndDay)
		{
			MusicSource.clip = Act2Music;
		} else
		{
			MusicSource.clip = Act1Music;
		}

		MusicSource.Play();
	}
}
