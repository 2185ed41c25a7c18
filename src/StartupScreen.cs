/*
 * Runs the startup sequence. When the build enables the intro, a coroutine waits, plays the intro
 * movie, then loads MainMenu behind a fade; otherwise MainMenu loads at once. skipIntro is set
 * either by the movie's completion callback or by a call to SkipIntro.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class StartupScreen : MonoBehaviour
{
    [SerializeField]
    private float WaitDuration = 1f;
    [SerializeField]
    private GameObject Background;
    [SerializeField]
    private IntroVideoMovie IntroMovie;

    private bool skipIntro;
    private AsyncOperation async;

    public void SkipIntro()
    {
        skipIntro = true;
    }

    private void Start()
    {
        if (BuildInfo.Instance.ShowIntro)
        {
            StartCoroutine(IntroCoroutine());
        }
        else
        {
            async = SceneManager.LoadSceneAsync("MainMenu");
            async.allowSceneActivation = true;
        }
    }
    private IEnumerator IntroCoroutine()
    {
        // Post effects are turned off for the intro and restored from the saved FX quality once
        // the fade-out ends.
        ScreenFade.PostEffectsQuality = 0;
        CustomCursor.FadeOut();

        yield return new WaitForSeconds(WaitDuration);
        Background.SetActive(false);
        IntroMovie.Play(() => { skipIntro = true; });
        ScreenFade.FadeIn(null);

        // The movie plays for at least one second. A skip requested earlier passes the next wait
        // immediately after this one.
        yield return new WaitForSeconds(1f);

        yield return new WaitUntil(() => skipIntro);

        async = SceneManager.LoadSceneAsync("MainMenu");
        // Activation is held back until the fade-out callback, so the scene switch does not cut
        // the fade short.
        async.allowSceneActivation = false;
        async.priority = 1;

        ScreenFade.FadeOut(() =>
        {
            ScreenFade.PostEffectsQuality = GameSettings.Current.FXQuality;
            CustomCursor.FadeIn();

            IntroMovie.gameObject.SetActive(false);
            async.allowSceneActivation = true;
        });
    }
}
