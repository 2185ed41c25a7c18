/*
 * Loads a CD by chaining animations. The tray opens, any playing disc flies out, the new disc
 * flies in, the tray closes, and then playback is reported. Each step's end arrives as an
 * animation event that runs a stored callback. Update uses isOpen and isPlaying every frame to set
 * the LCD's blink state and its text from MusicManager's time.
 */
using System;
using UnityEngine;

public class CDPlayer : BaseMusicPlayerObject
{
    [SerializeField] private Animator Animator;
    [SerializeField] private TMPro.TextMeshPro LCDText;
    [SerializeField] private CDOnPlayer CD;

    private static int OpenHash = Animator.StringToHash("Open");
    private static int CloseHash = Animator.StringToHash("Close");
    private static int LCDIsBlinkingHash = Animator.StringToHash("LCDIsBlinking");

    private bool isPlaying = false;

    private Action openCallback;
    private bool isOpen = false;
    private Action closeCallback;

    public override void PutOn(Vinyl vinyl, Action flyInCallback, Action playCallback)
    {
        if (isPlaying)
        {
            // When something is already playing, a disc showing MusicManager's current music is
            // placed on the tray so it can be seen flying out first.
            CD.gameObject.SetActive(true);
            CD.Initialize(MusicManager.Instance.CurrentMusic);
            CD.BeOnPlayer();

            Open(() =>
            {
                CD.FlyOut(
                () =>
                {
                    FlyIn(vinyl, playCallback);
                    // flyInCallback runs as soon as the new disc starts flying in; playCallback
                    // waits until the tray has closed.
                    flyInCallback();
                });
            });
        }
        else
        {
            Open(() =>
            {
                FlyIn(vinyl, playCallback);
                flyInCallback();
            });
        }
    }

    public void OnOpenAnimationEnded()
    {
        if (openCallback != null)
        {
            openCallback();
            openCallback = null;
        }
    }

    public void OnCloseAnimationEnded()
    {
        if (closeCallback != null)
        {
            closeCallback();
            closeCallback = null;
        }

        // isOpen clears only when the close animation ends, so the LCD keeps showing EJECT while
        // the tray closes.
        isOpen = false;
    }

    private void OnEnable()
    {
        CD.gameObject.SetActive(false);

        // This picks up playback already under way when the player appears; otherwise isPlaying
        // becomes true only after a disc is loaded.
        if(MusicManager.Instance.IsPlaying)
        {
            isPlaying = true;
        }
    }

    private void Open(Action callback)
    {
        openCallback = callback;
        Animator.SetTrigger(OpenHash);
        // isOpen turns true when the trigger is sent, not when the open animation ends.
        isOpen = true;
    }

    private void Close(Action callback)
    {
        closeCallback = callback;
        Animator.SetTrigger(CloseHash);
    }

    private void FlyIn(Vinyl vinyl, Action playCallback)
    {
        CD.gameObject.SetActive(true);
        CD.Initialize(vinyl);
        CD.FlyIn(
        () =>
        {
            Close(
            () =>
            {
                // The animated disc is hidden once the tray has closed.
                CD.gameObject.SetActive(false);
                playCallback();
                isPlaying = true;
            });
        });
    }

    private void Update()
    {
        UpdateLCD();
    }

    private void UpdateLCD()
    {
        // The LCD blinks while the tray is open or nothing is playing.
        Animator.SetBool(LCDIsBlinkingHash, isOpen || !isPlaying);

        if(isOpen)
        {
            LCDText.text = " EJECT ";
        }
        else if(isPlaying)
        {
            // During the first second of playback the LCD shows PLAY instead of a timer.
            if(MusicManager.Instance.CurrentTime < 1.0f)
            {
                LCDText.text = " PLAY  ";
            }
            else
            {
                // For example, a CurrentTime of 125.7 gives minutes 2 and seconds 5, shown as "
                // 02:05 ". Like the fixed texts, this is seven characters wide.
                var minutes = Mathf.FloorToInt(MusicManager.Instance.CurrentTime / 60.0f);
                var seconds = Mathf.FloorToInt(MusicManager.Instance.CurrentTime % 60.0f);
                LCDText.text = string.Format(" {0:00}:{1:00} ", minutes, seconds);
            }
        }
        else
        {
            LCDText.text = " 00:00 ";
        }
    }
}
