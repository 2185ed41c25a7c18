/*
 * Plays the intro movie over a separate audio track. It starts on the high-quality player and
 * drops to the low-quality one if the frame rate measured over the first EvaluationTime seconds
 * falls below TargetFramerate. Update advances that measurement, keeps the audio in step with the
 * current player, drives titles from video time and drives subtitles from audio time. The end
 * callback can be triggered by Skip, by either player's OnStop event, or by the audio reaching
 * three seconds before the clip's end. The ended flag lets only the first of these call the
 * callback.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class IntroVideoMovie : MonoBehaviour {
    [SerializeField]
    private GameObject BlackBars;
    [SerializeField]
    private MoviePlayer LowQuality;
    [SerializeField]
    private MoviePlayer HighQuality;
    [SerializeField]
    private SkipButton SkipButton;
    [SerializeField]
    private AudioSource Audio;
    [SerializeField]
    private IntroVideoTitles Titles;
    [SerializeField]
    private SubtitlePlayer Subtitles;

    [SerializeField]
    private float TargetFramerate = 30f;
    [SerializeField]
    private float EvaluationTime = 5f;

    private Action endCallback = null;
    private bool playing = false;
    private bool ended = false;
    private int numFrames = 0;
    private float time = 0f;
    private bool evaluated = false;

    private MoviePlayer currentPlayer;
    private int _syncEvents = 0;
    private bool switchingQuality = false;

    /// <summary>
    /// The low-quality player is only ever brought in by LowerQuality.
    /// </summary>
    public void Play(Action callback) {
        endCallback = callback;

        BlackBars.SetActive(true);
        SkipButton.gameObject.SetActive(true);

        HighQuality.gameObject.SetActive(true);
        currentPlayer = HighQuality;

        playing = true;
        Audio.Play();

        Subtitles.Initialize("SINTRO");
    }

    public void Skip() {
        // Can only end the video once
        if (ended) {
            return;
        }
        ended = true;

        if (endCallback != null) {
            endCallback();
        }

        // Reset so we don't call the callback twice
        endCallback = null;
    }

    private void Awake() {
        BlackBars.SetActive(false);
        SkipButton.gameObject.SetActive(false);

        LowQuality.gameObject.SetActive(false);
        LowQuality.OnStop += OnVideoEnded;

        HighQuality.gameObject.SetActive(false);
        HighQuality.OnStop += OnVideoEnded;
    }

    void OnVideoEnded(MoviePlayerBase caller) {
        // Can only end the video once
        if (ended) {
            return;
        }
        ended = true;

        if (endCallback != null) {
            endCallback();
        }

        // Reset so we don't call the callback twice
        endCallback = null;
    }

    private void Update() {
        if (!playing) {
            return;
        }

        HandleAudioSync();

        // Evaluate fps
        if (!evaluated) {
            time += Time.deltaTime;
            numFrames++;

            if (time >= EvaluationTime) {
                evaluated = true;
                // For example, 120 frames over 5.02 s averages about 23.9 fps, which is below a
                // target of 30, so quality drops. The measurement happens only once, because
                // evaluated stays true afterwards.
                float averageFramerate = numFrames / time;
                if (averageFramerate < TargetFramerate) {
                    Debug.Log("Fps is too low: " + averageFramerate);
                    StartCoroutine(LowerQuality());
                }
            }
        }

        Titles.UpdateTitles(currentPlayer.videoTime);
        Subtitles.UpdateSubtitles(Audio.time);

        // If the audio has ended don't continue
        if (Audio.time >= Audio.clip.length - 3f) {
            Skip();
        }
    }

    private void HandleAudioSync() {
        if (switchingQuality) {
            return;
        }

        // No resync happens before the frame rate has been measured or while players are being
        // swapped. This means audio is never snapped to a player whose time is still being set.
        if (!evaluated) {
            return;
        }

        if (currentPlayer.videoTime <= Audio.clip.length) {
            if (Mathf.Abs(currentPlayer.videoTime - Audio.time) > currentPlayer.maxSyncErrorFrames / currentPlayer.framerate) {
                Audio.time = currentPlayer.videoTime;
                _syncEvents++;
            }
        }
    }

    IEnumerator LowerQuality() {
        switchingQuality = true;
        // Both players are set to the audio position. The low-quality player is set again on each
        // of the next two frames after it is activated, and the high-quality player stays active
        // until that is done.
        LowQuality.videoTime = Audio.time;
        HighQuality.videoTime = Audio.time;

        LowQuality.gameObject.SetActive(true);
        currentPlayer = LowQuality;
        yield return null;

        LowQuality.videoTime = Audio.time;

        yield return null;
        LowQuality.videoTime = Audio.time;

        HighQuality.gameObject.SetActive(false);
        switchingQuality = false;
    }
}
