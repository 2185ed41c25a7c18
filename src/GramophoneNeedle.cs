/*
 * Wraps the needle animator. TurnOn and TurnOff start an animation and store a callback. IsOn
 * changes only when OnStartAnimationCompleted or OnStopAnimationCompleted is called.
 */
using UnityEngine;

public class GramophoneNeedle : MonoBehaviour
{
    public bool IsOn { get; private set; }
    
    [SerializeField]
    private Animator NeedleAnimator;
    [SerializeField]
    private AudioSource NeedleStartSound;
    [SerializeField]
    private AudioSource NeedleStopSound;

    private readonly static int IsPlayingParam = Animator.StringToHash("IsOn");
    private readonly static int InstantOnParam = Animator.StringToHash("InstantOn");

    private System.Action startCallback;
    private System.Action stopCallback;

    /// <summary>
    /// If the needle is already on, the callback runs at once. Otherwise only the latest pending
    /// callback is kept until the start animation completes.
    /// </summary>
    public void TurnOn(System.Action callback)
    {
        if (IsOn)
        {
            callback();
            return;
        }

        startCallback = callback;
        NeedleAnimator.SetBool(IsPlayingParam, true);
        NeedleStartSound.Play();
    }

    /// <summary>
    /// Sets IsOn immediately and fires the InstantOn trigger with the IsOn bool, with no sound and
    /// no callback.
    /// </summary>
    public void TurnOnInstantly()
    {
        if (IsOn)
        {
            return;
        }

        IsOn = true;
        NeedleAnimator.SetTrigger(InstantOnParam);
        NeedleAnimator.SetBool(IsPlayingParam, true);
    }

    public void TurnOff(System.Action callback)
    {
        if (!IsOn)
        {
            callback();
            return;
        }

        stopCallback = callback;
        NeedleAnimator.SetBool(IsPlayingParam, false);
        NeedleStopSound.Play();
    }

    public void OnStartAnimationCompleted()
    {
        IsOn = true;
        
        // The stored callback is cleared before it runs, so each request fires it once.
        var callback = startCallback;
        if (callback != null)
        {
            startCallback = null;
            callback();
        }
    }

    public void OnStopAnimationCompleted()
    {
        IsOn = false;

        var callback = stopCallback;
        if (callback != null)
        {
            stopCallback = null;
            callback();
        }
    }

    private void OnDisable()
    {
        // A disabled needle counts as off, so the early return in TurnOnInstantly does not block
        // Gramophone.OnEnable.
        IsOn = false;
    }
}
