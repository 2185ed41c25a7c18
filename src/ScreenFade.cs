using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Full-screen fade kept across scenes. Fades run one after another in the order they were asked
/// for, each calling its callback once it has finished. The game starts faded out (the first scene
/// fades itself in), and each scene loaded after that fades in. Screen visibility is passed on to
/// AudioManager as the fade goes, so game sounds fade with the picture.
/// </summary>
public class ScreenFade : MonoBehaviour
{
    private class Fade
    {
        public Fade(float target, Action callback)
        {
            Target = target;
            Callback = callback;
        }

        /// <summary>
        /// Alpha of the black cover to reach: 1 faded out, 0 faded in.
        /// </summary>
        public float Target { get; private set; }
        public Action Callback { get; private set; }
    }

    [SerializeField]
    private CanvasGroup CanvasGroup;

    [SerializeField]
    private float FadeDuration = 0.5f;

    private static ScreenFade instance;
    private static readonly Queue<Fade> fades = new Queue<Fade>();
    private static float alpha = 1f;

    /// <summary>
    /// Distortion of the picture, used by the mini-game scenes.
    /// </summary>
    public static bool DistortionEnabled { get; set; }

    /// <summary>
    /// 0 turns the post effects off, 2 is full quality; set from GameSettings.FXQuality.
    /// </summary>
    public static int PostEffectsQuality { get; set; }

    public static void FadeOut(Action callback = null)
    {
        AddFade(1f, callback);
    }

    public static void FadeIn(Action callback = null)
    {
        AddFade(0f, callback);
    }

    private static void AddFade(float target, Action callback)
    {
        Initialize();
        fades.Enqueue(new Fade(target, callback));
    }

    [RuntimeInitializeOnLoadMethod]
    private static void Initialize()
    {
        if (instance != null)
        {
            return;
        }
        ScreenFade source = Resources.Load<ScreenFade>("Prefabs/ScreenFade");
        ScreenFade screenFade = Instantiate(source);
        screenFade.name = "ScreenFade";
    }

    private void Awake()
    {
        // A second copy destroys itself, as with the other persistent managers.
        if (instance != null && instance != this)
        {
            Destroy(gameObject);
            return;
        }
        instance = this;
        DontDestroyOnLoad(gameObject);
        SceneManager.sceneLoaded += OnSceneLoaded;
        ApplyAlpha();
    }

    private void OnDestroy()
    {
        if (instance != this)
        {
            return;
        }
        SceneManager.sceneLoaded -= OnSceneLoaded;
        instance = null;
    }

    private void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        FadeIn(null);
    }

    /// <summary>
    /// Unscaled time, so fades also run while the game time is stopped. Fades finish after the
    /// frame's updates, and a fade asked for when the screen is already there finishes with the one
    /// before it.
    /// </summary>
    private void LateUpdate()
    {
        if (fades.Count == 0)
        {
            return;
        }

        Fade fade = fades.Peek();
        float step = Time.unscaledDeltaTime / FadeDuration;
        alpha = fade.Target > alpha ? Mathf.Min(alpha + step, fade.Target) : Mathf.Max(alpha - step, fade.Target);
        ApplyAlpha();

        while (fades.Count > 0 && alpha == fades.Peek().Target)
        {
            fade = fades.Dequeue();
            if (fade.Callback != null)
            {
                fade.Callback();
            }
        }
    }

    private void ApplyAlpha()
    {
        CanvasGroup.alpha = alpha;
        AudioManager.SetScreenVisibility(1f - alpha);
    }
}
