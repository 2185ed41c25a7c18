/*
 * Runs the start of each day: Awake sets the shared instance, starts the new day in GameManager
 * and shows a day counter. Start then fades out and either plays a story scene for certain days or
 * shows the shopping-day glasses or the newspaper screen. The static methods SetBlur,
 * PutOnOverlayCanvas, GoToWork and ShowEnding all go through that shared instance and log an error
 * if the scene has none. GoToWork either plays a mafia death scene followed by a game-over window,
 * or chains optional scenes, a car animation and LoadLevel. LoadLevel picks the level the workday
 * opens with.
 */
using System.Collections;
using System.Globalization;
using UnityEngine;

public class DayStartScreen : MonoBehaviour
{
    [SerializeField]
    private Transform OverlayCanvas;
    [SerializeField]
    private Animator CameraBlur;

    [SerializeField]
    private GameObject DayCounterRoot;
    [SerializeField]
    private TMPro.TextMeshProUGUI DayCounterText;
    [SerializeField]
    private TMPro.TextMeshProUGUI DayCounterDateText;
    [SerializeField]
    private NewspaperScreen NewspapersPrefab;
    [SerializeField]
    private GameObject BuyingGlassesPrefab;
    [SerializeField]
    private StartCarAnimation[] CarAnimationPrefabs;
    [SerializeField]
    private EndingVideo EndingVideoPrefab;

    [SerializeField]
    private GameOverWindow GameOverWindowPrefab;

    /// <summary>
    /// Assigned in Awake and cleared in OnDestroy; every static entry point checks it for null and
    /// logs instead of throwing.
    /// </summary>
    private static DayStartScreen instance;
    /// <summary>
    /// Set only by InitializeNewspapers, so it stays null on the shopping day; every step that
    /// hides the newspapers checks it first.
    /// </summary>
    private NewspaperScreen newspapers;

    /// <summary>
    /// Hashed once and used by SetBlur to drive the animator's "IsBlurred" bool.
    /// </summary>
    private static readonly int IsBlurredHash = Animator.StringToHash("IsBlurred");

    private void Awake()
    {
        instance = this;
        // Runs before the counter texts read GameManager.State, so they show whatever day and date
        // this call leaves.
        GameManager.InitializeNewDay();
        CustomCursor.FadeOut();
        DayCounterRoot.SetActive(true);
        DayCounterText.text = TextDatabase.GetLocalizedText("Day") + " " + GameManager.State.Day;
        // With English culture and a DateTime, "MMMM d, dddd" gives text such as "March 5,
        // Tuesday".
        DayCounterDateText.text = GameManager.State.Date.ToString("MMMM d, dddd", CultureInfo.CurrentCulture);
    }

    private IEnumerator Start()
    {
        // The day counter stays on screen for two seconds before the fade starts.
        yield return new WaitForSeconds(2.0f);
        ScreenFade.FadeOut(delegate
        {
            CustomCursor.FadeIn();
            DayCounterRoot.SetActive(false);
            // When a scene starts, its own callback loads the next level, so the fade-in and the
            // screen choice below are skipped.
            if (PlaySceneAfterDayCounter())
            {
                return;
            }
            ScreenFade.FadeIn(null);
            if (GameManager.State.Day == GameParametersDatabase.Instance.ShoppingDay)
            {
                this.InitializeBuyingGlasses();
            }
            else
            {
                this.InitializeNewspapers();
            }
        });
    }

    private void InitializeNewspapers()
    {
        this.newspapers = Instantiate(NewspapersPrefab);
        this.PutOnMainCanvas(newspapers.transform);
    }

    private void InitializeBuyingGlasses()
    {
        var buyingGlasses = Instantiate(BuyingGlassesPrefab);
        this.PutOnMainCanvas(buyingGlasses.transform);
    }

    private void OnDestroy()
    {
        instance = null;
    }

    /// <summary>
    /// Moving the content to the first sibling draws it behind this object's other UI children;
    /// with stretch anchors, a zero sizeDelta makes it exactly the parent's size. The content needs
    /// a RectTransform.
    /// </summary>
    private void PutOnMainCanvas(Transform content)
    {
        content.gameObject.SetActive(true);
        content.SetParent(this.transform);
        content.SetAsFirstSibling();
        content.localScale = Vector3.one;
        content.GetComponent<RectTransform>().sizeDelta = Vector3.zero;
    }

    public static void SetBlur(bool isBlurred)
    {
        if (instance == null)
        {
            Debug.LogError("DayStartScreen not initialized yet.");
            return;
        }
        if (isBlurred)
        {
            // Blur turns on only when FXQuality is at least 1; at quality 0 a request to blur
            // still writes false.
            instance.CameraBlur.SetBool(IsBlurredHash, GameSettings.Current.FXQuality >= 1);
        }
        else
        {
            instance.CameraBlur.SetBool(IsBlurredHash, false);
        }
    }

    public static void PutOnOverlayCanvas(Transform obj, bool fitToScreen)
    {
        if (instance == null)
        {
            Debug.LogError("DayStartScreen not initialized yet.");
            return;
        }
        // Scale and local position are reset after reparenting, so the object sits centred on the
        // overlay canvas whatever its former parent was.
        obj.SetParent(instance.OverlayCanvas);
        obj.localScale = Vector3.one;
        obj.localPosition = Vector3.zero;
        if (fitToScreen)
        {
            obj.GetComponent<RectTransform>().sizeDelta = Vector2.zero;
        }
    }

    public static void GoToWork()
    {
        if (instance == null)
        {
            Debug.LogError("DayStartScreen not initialized yet.");
            return;
        }
        instance.GoToWorkInternal();
    }

    private void GoToWorkInternal()
    {
        // Death branch: four scene ids, chosen by old or new mafia and by whether the day is
        // before ComaEndDay.
        if (!GameManager.State.Mafia.IsEliminated && GameManager.State.Mafia.MafiaWantsToKillJack)
        {
            string sceneId;
            if (GameManager.State.Mafia.IsNewMafia)
            {
                sceneId = (GameManager.State.Day < GameParametersDatabase.Instance.ComaEndDay) ? "SVARGAS" : "SVARGASNEW";
            }
            else
            {
                sceneId = (GameManager.State.Day < GameParametersDatabase.Instance.ComaEndDay) ? "SSANDS" : "SSANDSNEW";
            }
            ScreenFade.FadeOut(delegate
            {
                // hide newspapers
                if (this.newspapers != null) this.newspapers.gameObject.SetActive(false);

                // The scene's result is ignored; whatever it returns, a game-over window goes onto
                // the overlay canvas, stretched to fit.
                StoryScenePlayer.PlayScene(sceneId, delegate(int result)
                {
                    var window = Instantiate(GameOverWindowPrefab);
                    PutOnOverlayCanvas(window.transform, true);
                    window.Show(TextDatabase.GetLocalizedText("GameOverDeathMessage"), false);
                });
            });

            // The analytics event is sent right away; it does not wait for the fade or the scene.
            MyAnalytics.CustomEvent("JackDied", new System.Collections.Generic.Dictionary<string, object>
            {
                { "count", 1 },
                { "vargas", GameManager.State.Mafia.IsNewMafia }
            });
        }
        else
        {
            // Chain for a normal commute: PlaySceneBeforeCarVideo, then PlayCarVideoAndGoToWork,
            // then PlaySceneAfterCarVideo, then LoadLevel.
            PlaySceneBeforeCarVideo(PlayCarVideoAndGoToWork);
        }
    }

    public static void ShowEnding()
    {
        if (instance == null)
        {
            Debug.LogError("DayStartScreen not initialized yet.");
            return;
        }

        // The fade and the scene are started one after the other; the fade callback only hides the
        // newspapers and does not gate the scene.
        ScreenFade.FadeOut(delegate
        {
            // hide newspapers
            if (instance.newspapers != null) instance.newspapers.gameObject.SetActive(false);
        });
        StoryScenePlayer.PlayScene("S45", delegate(int result)
        {
            // The ending video is parented to the root of this screen's hierarchy. When it
            // finishes playing, the main menu is loaded.
            var video = Instantiate(instance.EndingVideoPrefab);
            video.transform.SetParent(instance.transform.root);
            video.transform.localScale = Vector3.one;
            ScreenFade.FadeIn(null);
            video.Play(delegate()
            {
                GameLevelManager.LoadLevel("MainMenu");
            });
        });
    }

    private void PlayCarVideoAndGoToWork()
    {
        SVGImporter.SVGAtlas.ClearCache();
        // hide newspapers
        if (this.newspapers != null) this.newspapers.gameObject.SetActive(false);

        // Later checks override earlier ones. The day SecondBlackoutEndDay + 2 comes first, then
        // snow, then days from ComaEndDay on, then index 0. A snowy day after ComaEndDay takes
        // index 2. The array needs at least four entries.
        StartCarAnimation carAnimationPrefab = CarAnimationPrefabs[0];
        if (GameManager.State.Day >= GameParametersDatabase.Instance.ComaEndDay)
        {
            carAnimationPrefab = CarAnimationPrefabs[1];
        }
        if (GameManager.State.IsSnowing)
        {
            carAnimationPrefab = CarAnimationPrefabs[2];
        }
        if (GameManager.State.Day == GameParametersDatabase.Instance.SecondBlackoutEndDay + 2)
        {
            carAnimationPrefab = CarAnimationPrefabs[3];
        }

        var carAnimation = Instantiate(carAnimationPrefab);
        carAnimation.transform.SetParent(this.transform);
        ScreenFade.FadeIn(null);
        CustomCursor.FadeOut();
        carAnimation.Play(delegate
        {
            // The post-drive scene, if any, runs before LoadLevel picks the work level.
            PlaySceneAfterCarVideo(LoadLevel);
        });
    }

    /// <summary>
    /// Returns true only when it has started a scene, and the first matching day wins. The scenes
    /// for ComaEndDay, ComaEndDay + 1, SecondBlackoutEndDay and SecondBlackoutEndDay + 1 reload
    /// "DayStart", so Awake starts yet another day. ShoppingDay + 1 and SerialKillerStartDay go
    /// straight to LoadLevel, skipping the newspapers and the car.
    /// </summary>
    private bool PlaySceneAfterDayCounter()
    {
        if (GameManager.State.Day == GameParametersDatabase.Instance.ComaEndDay)
        {
            StoryScenePlayer.PlayScene("S16", delegate (int result)
            {
                GameLevelManager.LoadLevel("DayStart", true);
            });
            return true;
        }
        if (GameManager.State.Day == GameParametersDatabase.Instance.ComaEndDay + 1)
        {
            StoryScenePlayer.PlayScene("S17", delegate (int result)
            {
                GameLevelManager.LoadLevel("DayStart", true);
            });
            return true;
        }
        if (GameManager.State.Day == GameParametersDatabase.Instance.ShoppingDay + 1)
        {
            StoryScenePlayer.PlayScene("S18", delegate (int result)
            {
                LoadLevel();
            });
            return true;
        }
        if (GameManager.State.Day == GameParametersDatabase.Instance.SerialKillerStartDay)
        {
            StoryScenePlayer.PlayScene("S23", delegate (int result)
            {
                LoadLevel();
            });
            return true;
        }
        if (GameManager.State.Day == GameParametersDatabase.Instance.SecondBlackoutEndDay)
        {
            StoryScenePlayer.PlayScene("S37", delegate (int result)
            {
                GameLevelManager.LoadLevel("DayStart", true);
            });
            return true;
        }
        if (GameManager.State.Day == GameParametersDatabase.Instance.SecondBlackoutEndDay + 1)
        {
            StoryScenePlayer.PlayScene("S38", delegate (int result)
            {
                // The achievement is unlocked before the reload, while this scene still exists.
                AchievementsManager.UnlockAchievement(Achievements.WhaleboatOnWater);
                GameLevelManager.LoadLevel("DayStart", true);
            });
            return true;
        }
        return false;
    }

    /// <summary>
    /// Day 5 branches on the scene result: 1 plays "S05-1" and records acceptance, and any other
    /// result plays "S05-2" and records refusal. On MafiaWarsStartDay - 1 the branch calls
    /// LoadLevel directly rather than the callback, so the car animation does not play that day. If
    /// that day equals 4, 5 or 70, the earlier branch wins.
    /// </summary>
    private void PlaySceneBeforeCarVideo(System.Action callback)
    {
        if (GameManager.State.Day == 4)
        {
            StoryScenePlayer.PlayScene("S04", delegate (int result)
            {
                callback();
            });
        }
        else if (GameManager.State.Day == 5)
        {
            StoryScenePlayer.PlayScene("S05", delegate (int result)
            {
                if (result == 1)
                {
                    StoryScenePlayer.PlayScene("S05-1", delegate (int result1)
                    {
                        GameManager.State.Mafia.OnJackAcceptedToWorkForMafia(true);
                        callback();
                    });
                }
                else
                {
                    StoryScenePlayer.PlayScene("S05-2", delegate (int result2)
                    {
                        GameManager.State.Mafia.OnJackAcceptedToWorkForMafia(false);
                        callback();
                    });
                }
            });
        }
        else if (GameManager.State.Day == 70)
        {
            StoryScenePlayer.PlayScene("S27", delegate (int result)
            {
                callback();
            });
        }
        else if (GameManager.State.Day == GameParametersDatabase.Instance.MafiaWarsStartDay - 1)
        {
            StoryScenePlayer.PlayScene("S10", delegate (int result)
            {
                if (result == 1)
                {
                    // A result of 1 sets support for the new mafia; any other result clears it.
                    GameManager.State.Mafia.Wars.SupportingNewMafia = true;
                }
                else
                {
                    GameManager.State.Mafia.Wars.SupportingNewMafia = false;
                }
                StoryScenePlayer.PlayScene("S10E", (int result1) =>
                {
                    LoadLevel();
                });
            });
        }
        else
        {
            callback();
        }
    }

    /// <summary>
    /// Each listed day plays one scene and then the callback; on any other day the callback runs at
    /// once.
    /// </summary>
    private void PlaySceneAfterCarVideo(System.Action callback)
    {
        if (GameManager.State.Day == 1)
        {
            StoryScenePlayer.PlayScene("S01", delegate (int result)
            {
                callback();
            });
        }
        else if (GameManager.State.Day == 7)
        {
            StoryScenePlayer.PlayScene("S08", delegate (int result)
            {
                callback();
            });
        } 
        else if (GameManager.State.Day == 81)
        {
            StoryScenePlayer.PlayScene("S30", delegate (int result)
            {
                callback();
            });
        }
        else if (GameManager.State.Day == 179)
        {
            StoryScenePlayer.PlayScene("S44", delegate (int result)
            {
                callback();
            });
        }
        else
        {
            callback();
        }
    }

    /// <summary>
    /// Checks are in priority order: psycho test, press conference, hearing, then the last map day
    /// (NumDays - 1), the coma's shooter and the second blackout's pill puzzle on their start days,
    /// and otherwise a normal shift start.
    /// </summary>
    static void LoadLevel()
    {
        string levelName;
        if (GameManager.State.Day == GameParametersDatabase.Instance.PsychoTestDay)
        {
            levelName = "PsychoTest";
        }
        else if (GameManager.State.PressConference.HasPressConference)
        {
            levelName = "PressConference";
        }
        else if (GameManager.State.SpecialEvents.HasHearing)
        {
            levelName = "Hearing";
        }
        else if (GameManager.State.Day == GameParametersDatabase.Instance.NumDays - 1)
        {
            levelName = "MapLastDay";
        }
        else if (GameManager.State.Day == GameParametersDatabase.Instance.ComaStartDay)
        {
            levelName = "WildCorruptionist";
        }
        else if (GameManager.State.Day == GameParametersDatabase.Instance.SecondBlackoutStartDay)
        {
            levelName = "DrBoyd";
        }
        else
        {
            levelName = "ShiftStart";
        }
        GameLevelManager.LoadLevel(levelName);
    }
}
