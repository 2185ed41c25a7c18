/*
 * Turns one booklet page forward or back, plays the page sound and runs a callback once when the
 * animation's end event arrives. Setting IsShowingFront writes to the Animator's ShowingFront
 * bool, and that bool is the only thing FlipNext and FlipPrevious change on the Animator. The
 * flipping flags block a second flip until the matching end event or OnDisable clears them.
 */
using System;
using UnityEngine;

public class BookletPage : MonoBehaviour
{
    [SerializeField]
    private Animator Animator;
    [SerializeField]
    private AudioSource Pagesound;

    public bool IsShowingFront
    {
        get
        {
            return isShowingFront;
        }

        private set
        {
            isShowingFront = value;
            Animator.SetBool("ShowingFront", isShowingFront);
        }
    }

    public bool IsTurningPage { get { return flippingNext || flippingPrevious; } }

    private bool flippingNext;
    private Action flipNextCallback;

    private bool flippingPrevious;
    private Action flipPreviousCallback;
    private bool isShowingFront = true;

    public void FlipNext(Action callback = null)
    {
        if (IsTurningPage)
        {
            return;
        }

        flippingNext = true;
        IsShowingFront = false;

        flipNextCallback = callback;

        Pagesound.Play();
    }

    public void FlipNextInstantly()
    {
        // This places an already-turned page and sets no flipping flag or callback, so no end
        // event is awaited.
        Animator.SetTrigger("FlipNextInstantly");

        IsShowingFront = false;
    }

    public void OnFlipNextAnimationEnded()
    {
        // The flag is cleared before the callback runs, so the callback may start another flip on
        // this page.
        flippingNext = false;

        if (flipNextCallback != null)
        {
            var callback = flipNextCallback;
            flipNextCallback = null;
            callback();
        }
    }

    public void FlipPrevious(Action callback = null)
    {
        if (IsTurningPage)
        {
            return;
        }

        flippingPrevious = true;
        IsShowingFront = true;

        flipPreviousCallback = callback;

        Pagesound.Play();
    }

    public void OnFlipPreviousAnimationEnded()
    {
        // Same order as the forward case: the flag is cleared first so the callback can flip
        // again.
        flippingPrevious = false;

        if (flipPreviousCallback != null)
        {
            var callback = flipPreviousCallback;
            flipPreviousCallback = null;
            callback();
        }
    }

    /// <summary>
    /// A flip cut short by disabling never reaches its animation-end event, so the page is free to
    /// turn again.
    /// </summary>
    private void OnDisable()
    {
        flippingNext = false;
        flippingPrevious = false;
    }

    private void Reset()
    {
        Animator = GetComponent<Animator>();
    }
}
