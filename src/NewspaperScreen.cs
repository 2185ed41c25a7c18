/*
 * Newspaper breakfast screen: Awake hides everything, and Start reveals either the morning or the
 * final-day evening setup, plays a matching sound and shows the newspapers one by one. It enables
 * its button only after the last newspaper appears. GoToWork and ShowEnding forward to
 * DayStartScreen.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class NewspaperScreen : MonoBehaviour
{
    [SerializeField]
    private Newspaper[] Newspapers;
    [SerializeField]
    private GameObject CupSteam;
    [SerializeField]
    private GameObject EveningLight;
    [SerializeField]
    private Button GoToWorkButton;
    [SerializeField]
    private Button GoButton;

    [SerializeField]
    private AudioSource AudioSource;
    [SerializeField]
    private AudioClip MorningSound;
    [SerializeField]
    private AudioClip WintergSound;
    [SerializeField]
    private AudioClip EveningSound;

    /// <summary>
    /// Guards against repeated clicks; never reset, so each screen instance sends at most one
    /// request of each kind.
    /// </summary>
    private bool goingToWork = false;
    private bool showingEnding = false;

    public void GoToWork()
    {
        if (goingToWork)
        {
            return;
        }
        goingToWork = true;
        DayStartScreen.GoToWork();
    }

    public void ShowEnding()
    {
        if (showingEnding)
        {
            return;
        }
        showingEnding = true;
        DayStartScreen.ShowEnding();
    }

    void Awake()
    {
        foreach (var newspaper in Newspapers)
        {
            newspaper.gameObject.SetActive(false);
        }
        CupSteam.SetActive(false);
        EveningLight.SetActive(false);
        GoToWorkButton.gameObject.SetActive(false);
        GoButton.gameObject.SetActive(false);
    }

    IEnumerator Start()
    {
        // On the final day (Day == NumDays) the evening light and Go button are shown; on other
        // days the steam and Go to work button are shown. Either way the button starts disabled.
        if (GameManager.State.Day != GameParametersDatabase.Instance.NumDays)
        {
            CupSteam.SetActive(true);
            GoToWorkButton.gameObject.SetActive(true);
            GoToWorkButton.interactable = false;
        }
        else
        {
            EveningLight.SetActive(true);
            GoButton.gameObject.SetActive(true);
            GoButton.interactable = false;
        }

        // On the final day the evening sound wins even when it snows.
        if (GameManager.State.Day == GameParametersDatabase.Instance.NumDays)
        {
            SoundUtility.Play(EveningSound, AudioSource);
        }
        else if (GameManager.State.IsSnowing)
        {
            SoundUtility.Play(WintergSound, AudioSource);
        }
        else
        {
            SoundUtility.Play(MorningSound, AudioSource);
        }

        for (int i = 0; i < Newspapers.Length; i++)
        {
            var newspaper = Newspapers[i];
            newspaper.gameObject.SetActive(true);
            // The i-th newspaper gets the title for enum value i, so the array order decides which
            // title each one shows.
            newspaper.Initialize(GameManager.State.Newspapers.GetNewspaperTitle((NewspaperTypes)i));
            // Each newspaper waits a random 0.4 to 0.9 seconds before the next one appears.
            yield return new WaitForSeconds(Random.Range(0.4f, 0.9f));
        }
        if (GameManager.State.Day != GameParametersDatabase.Instance.NumDays)
        {
            GoToWorkButton.interactable = true;
        }
        else
        {
            // The achievement is unlocked on the final day, once every newspaper is shown.
            AchievementsManager.UnlockAchievement(Achievements.SinkingPequod);
            GoButton.interactable = true;
        }
    }
}
