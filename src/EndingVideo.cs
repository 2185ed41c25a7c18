/*
 * Plays the closing movie with its own soundtrack, then fades to black and moves a fresh credits
 * instance in step with the remaining audio before calling the caller's callback. Play starts the
 * coroutine and, while it runs, Update keeps the audio clock close to the video clock and drives
 * subtitles from audio time. The coroutine ends by calling Skip, which can also be called from
 * outside. Skip clears the callback after calling it, so a later call invokes nothing.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class EndingVideo : MonoBehaviour {
    [SerializeField]
    private GameObject BlackBars;
    [SerializeField]
    private MoviePlayer Video;
    [SerializeField]
    private SkipButton SkipButton;
    [SerializeField]
    private AudioSource Audio;
    [SerializeField]
    private bool SyncAudio;
    [SerializeField]
    private CanvasGroup BlackScreen;
    [SerializeField]
    private Credits Credits;
    [SerializeField]
    private SubtitlePlayer Subtitles;

    public static EndingVideo Instance { get; private set; }

    private Action endCallback = null;
    private bool playing = false;
    private int syncEvents = 0;

    [ContextMenu("Play")]
    public void Play() {
        Play(null);
    }

    public void Play(Action callback) {
        endCallback = callback;
        StartCoroutine(PlayCoroutine());

        GameSettings.Current.CreditsEnabled = true;
        GameSettings.Current.Save();
        // A zero size delta makes the rect exactly match the area spanned by its anchors.
        GetComponent<RectTransform>().sizeDelta = Vector2.zero;
    }

    public void Skip() {
        if (endCallback != null) {
            endCallback();
        }

        // Reset so we don't call the callback twice
        endCallback = null;
        CustomCursor.FadeIn();
    }

    private void Awake() {
        BlackBars.SetActive(false);
        SkipButton.gameObject.SetActive(false);
        Video.gameObject.SetActive(false);
        Instance = this;
    }

    private void Update() {
        if (!playing) {
            return;
        }

        HandleAudioSync();
        Subtitles.UpdateSubtitles(Audio.time);
    }

    private void HandleAudioSync() {
        // Resync happens only when it is enabled, more than 0.1 s before the end, and while the
        // video time still lies within the clip. The allowed drift is maxSyncErrorFrames converted
        // to seconds. For example, 3 frames at 30 fps allows 0.1 s before the audio is snapped to
        // the video time.
        if (SyncAudio && Video.videoTime < Video.lengthSeconds - 0.1f) {
            if (Video.videoTime <= Audio.clip.length) {
                if (Mathf.Abs(Video.videoTime - Audio.time) > Video.maxSyncErrorFrames / Video.framerate) {
                    Audio.time = Video.videoTime;
                    syncEvents++;
                }
            }
        }
    }

    IEnumerator PlayCoroutine() {
        CustomCursor.FadeOut();

        Credits credits = GameObject.Instantiate<Credits>(Credits);
        credits.Initialize();
        credits.SetPosition(0);

        Subtitles.Initialize("SENDING");

        BlackBars.SetActive(true);
        SkipButton.gameObject.SetActive(true);
        Video.gameObject.SetActive(true);

        Audio.Play();
        playing = true;

        // Wait for video to end
        yield return new WaitUntil(() => Video.videoTime >= Video.lengthSeconds - 1f);

        // Fade out
        while (BlackScreen.alpha < 1f) {
            yield return null;

            // Alpha rises by deltaTime each frame, so a full fade takes about one second.
            if (Video.videoTime >= Video.lengthSeconds - 1f) {
                BlackScreen.alpha += Time.deltaTime;
            }
        }
        Video.gameObject.SetActive(false);

        // Wait for credits to play over audio
        float startTime = Audio.time;
        while (Audio.isPlaying) {
            yield return null;

            credits.SetPosition((Audio.time - startTime) / (Audio.clip.length - startTime));
        }

        Skip();
    }

    void OnDestroy() {
        Instance = null;
    }
}
