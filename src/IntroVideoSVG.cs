/*
 * Activates its object on Play. On the first frame the audio is not playing, it invokes the
 * callback once, then clears it.
 */
using System;
using UnityEngine;

public class IntroVideoSVG : MonoBehaviour {
    [SerializeField]
    private AudioSource Audio;

    private Action finishCallback = null;

    public void Play(Action callback) {
        finishCallback = callback;
        gameObject.SetActive(true);
    }

    private void Update() {
        if (!Audio.isPlaying) {
            if (finishCallback != null) {
                finishCallback();
            }

            finishCallback = null;
        }
    }
}
