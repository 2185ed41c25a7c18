/*
 * Keeps one persistent audio object that turns 0–1 volume settings into decibel values on two
 * mixers and crossfades the pause-menu mixer between a normal and a paused snapshot. The last
 * settings are held in static fields and reapplied every frame. That lets a coefficient that fades
 * toward zero during cutscene-like states, and the screen-visibility factor, change the game mixer
 * smoothly. Initialize creates the prefab on load or on the first ApplySettings call, and Awake
 * claims the static instance.
 */
using UnityEngine;
using UnityEngine.Audio;

public class AudioManager : MonoBehaviour
{
    [SerializeField]
    private float BlendTime = 1f;

    [SerializeField]
    private AudioMixer GameAudioMixer;

    [SerializeField]
    private AudioMixer PauseMenuAudioMixer;

    [SerializeField]
    private AudioMixerSnapshot NormalSnapshot;

    [SerializeField]
    private AudioMixerSnapshot PausedSnapshot;

	/// <summary>
	/// Fixed factor on UI, FX and music (cutscene audio excluded), so with every setting at full
	/// those groups sit at -16 dB instead of 0 dB.
	/// </summary>
	private const float nonCutsceneCoefConst = 0.8f;


    private static float musicMultiplier = 1f;
    private static float currentSfx;
    private static float currentMusic;
    private static float currentCutscenes;
    /// <summary>
    /// Starts at 0, so game UI, FX and cutscene groups stay at -80 dB until SetScreenVisibility
    /// supplies a value.
    /// </summary>
    private static float screenVisibility;

    private static AudioManager instance;
    /// <summary>
    /// Ramps between 1 and 0 in UpdateCutScenes, and scales game FX and music down while cutscenes,
    /// the game-over window or the ending video are active.
    /// </summary>
    private static float notCutsceneCoef = 1f;

    private AudioMixerSnapshot[] snapshots;

    private bool appPaused;
    private bool wasPaused;
    private bool hasFocus = true;

    private float[] normalWeights = new float[] { 1f, 0f };
    private float[] pausedWeights = new float[] { 0f, 1f };

    /// <summary>
    /// Initialize guarantees instance exists before any mixer is touched; e.g. sfx 1, visibility 1,
    /// coefficient 1 gives 1*1*1*0.8 = 0.8, then -16 dB on FXVolume.
    /// </summary>
    public static void ApplySettings(float sfx, float music, float cutscenes)
    {
        Initialize();

        instance.GameAudioMixer.SetFloat("UIVolume", GetVolume(sfx * screenVisibility * nonCutsceneCoefConst));
        instance.GameAudioMixer.SetFloat("FXVolume", GetVolume(sfx * screenVisibility * notCutsceneCoef * nonCutsceneCoefConst));
        // The pause-menu UI group ignores visibility and the cutscene coefficient, so menu sounds
        // stay audible while the game is faded.
        instance.PauseMenuAudioMixer.SetFloat("UIVolume", GetVolume(sfx * nonCutsceneCoefConst));

        SetMusicVolume(music);
        instance.GameAudioMixer.SetFloat("CutsceneVolume", GetVolume(cutscenes * screenVisibility));

        currentSfx = sfx;
        currentCutscenes = cutscenes;
    }

    public static void SetScreenVisibility(float visibility)
    {
        screenVisibility = visibility;
    }

    /// <summary>
    /// Reapplies the cached music level at once so the new multiplier takes effect without waiting
    /// for the next ApplySettings.
    /// </summary>
    public static void SetMusicVolumMultipier(float multiplier)
    {
        musicMultiplier = multiplier;
        SetMusicVolume(currentMusic);
    }

    private static void SetMusicVolume(float music)
    {
        instance.GameAudioMixer.SetFloat("MusicVolume", GetVolume(music * musicMultiplier * notCutsceneCoef * nonCutsceneCoefConst));
        currentMusic = music;
    }

    /// <summary>
    /// Linear map from 0–1 to decibels: 1 gives 0 dB, 0.5 gives -40 dB, 0 gives -80 dB.
    /// </summary>
    private static float GetVolume(float sfx)
    {
        return (1f - sfx) * -80f;
    }

    /// <summary>
    /// Runs on load; Instantiate wakes the prefab right away, so Awake sets instance before
    /// ApplySettings goes on to use it.
    /// </summary>
    [RuntimeInitializeOnLoadMethod]
    private static void Initialize()
    {
        if (instance != null)
        {
            return;
        }
        GameObject source = Resources.Load<GameObject>("Prefabs/AudioManager");
        GameObject gameObject = Instantiate(source);
        gameObject.name = "AudioManager";
    }

    private void Awake()
    {
        // A second copy (e.g. one placed in a scene) removes itself, so the static fields serve a
        // single object.
        if (instance != null && instance != this)
        {
            Destroy(base.gameObject);
            return;
        }
        instance = this;
        DontDestroyOnLoad(base.gameObject);
        // The order matters: index 0 is normal and 1 is paused, matching the two weight arrays.
        snapshots = new AudioMixerSnapshot[]
        {
            NormalSnapshot,
            PausedSnapshot
        };
    }

    private void OnApplicationFocus(bool focus)
    {
        // Focus and pause events are ignored in the editor so clicking away from the game view
        // does not mute the pause mixer.
        if (Application.isEditor)
        {
            return;
        }
        hasFocus = focus;
        UpdatePaused();
    }

    private void OnApplicationPause(bool pause)
    {
        if (Application.isEditor)
        {
            return;
        }
        appPaused = pause;
        UpdatePaused();
    }

    private void Update()
    {
        if (!Application.isEditor)
        {
            UpdatePaused();
        }
        UpdateCutScenes();
        // Reapplied every frame because the cutscene coefficient changes each frame and the mixer
        // values derive from it.
        ApplySettings(currentSfx, currentMusic, currentCutscenes);
    }

    private void UpdateCutScenes()
    {
        if (StoryScenePlayer.IsPlaying || (BaseWindowSingleton<GameOverWindow>.Instance != null && BaseWindowSingleton<GameOverWindow>.Instance.IsOpen) || EndingVideo.Instance != null)
        {
            // Changes at one unit per second, so a full fade out or back in takes one second; the
            // clamp keeps the value in 0–1.
            notCutsceneCoef -= Time.deltaTime;
        } else {
            notCutsceneCoef += Time.deltaTime;
        }
        notCutsceneCoef = Mathf.Clamp01(notCutsceneCoef);
    }

    private void UpdatePaused()
    {
        bool paused = BaseWindowSingleton<PauseMenu>.Instance != null && !BaseWindowSingleton<PauseMenu>.Instance.CompletelyClosed;
        bool target = paused || !hasFocus || appPaused;
        // A transition starts only when the paused state flips, so the blend is not restarted
        // every frame.
        if (wasPaused != target)
        {
            if (target)
            {
                PauseMenuAudioMixer.TransitionToSnapshots(snapshots, pausedWeights, BlendTime);
            } else {
                PauseMenuAudioMixer.TransitionToSnapshots(snapshots, normalWeights, BlendTime);
            }
        }
        wasPaused = target;
    }
}
