/*
 * Drives one cover item's Animator through left, right and centre positions and a vinyl reveal,
 * and passes clicks and animation-end events on to the caller. GoToLeft and GoToRight clear the
 * entering flag and GoToCenter sets it, so the enter-animation event reveals the vinyl only for a
 * centred item. BringOutVinyl stores a callback that the bring-out animation event runs once.
 * Initialize stores the vinyl and click callback that OnEnable replays.
 */
using System;
using UnityEngine;

public class BaseCoverWindowItem : MonoBehaviour
{
    public Vinyl Vinyl { get; private set; }

    [SerializeField] private Animator Animator;

    /// <summary>
    /// Parameter names are hashed once per class, so each SetBool call skips a string lookup.
    /// </summary>
    private static int IsOnLeftParam = Animator.StringToHash("IsOnLeft");
    private static int IsOnRightParam = Animator.StringToHash("IsOnRight");
    private static int IsVinylVisibleParam = Animator.StringToHash("IsVinylVisible");
    private static int IsVinylOutParam = Animator.StringToHash("IsVinylOut");

    private Action clickCallback;

    /// <summary>
    /// True only from GoToCenter until the next GoToLeft, GoToRight or OnEnable, and read only by
    /// OnEnterAnimationCompleted.
    /// </summary>
    private bool entering = false;

    private Action bringOutCallback;

    public virtual void Initialize(Vinyl vinyl, Action clickCallback)
    {
        Vinyl = vinyl;
        this.clickCallback = clickCallback;
    }

    public void OnClick()
    {
        if(clickCallback != null)
        {
            clickCallback();
        }
    }

    public void GoToLeft()
    {
        Animator.SetBool(IsOnLeftParam, true);
        Animator.SetBool(IsOnRightParam, false);
        entering = false;
    }

    public void GoToRight()
    {
        Animator.SetBool(IsOnLeftParam, false);
        Animator.SetBool(IsOnRightParam, true);
        entering = false;
    }
    
    public void GoToCenter()
    {
        Animator.SetBool(IsOnLeftParam, false);
        Animator.SetBool(IsOnRightParam, false);
        entering = true;
    }

    public void BringOutVinyl(Action callback)
    {
        Animator.SetBool(IsVinylOutParam, true);
        bringOutCallback = callback;
    }

    public void OnEnterAnimationCompleted()
    {
        if(entering)
        {
            Animator.SetBool(IsVinylVisibleParam, true);
        }
    }

    public void OnExitAnimationComplete()
    {
        Animator.SetBool(IsVinylVisibleParam, false);
    }

    public void OnBringOutAnimationComplete()
    {
        if (bringOutCallback != null)
        {
            // The field is cleared before the call, so a callback that starts another bring-out
            // keeps its newly stored callback.
            var callback = bringOutCallback;
            bringOutCallback = null;
            callback();
        }
    }

    private void Reset()
    {
        Animator = GetComponent<Animator>();
    }

    private void OnEnable()
    {
        if(Vinyl != null)
        {
            // Initialize is virtual, so re-enabling lets a subclass refresh its visuals from the
            // stored vinyl. Resetting entering means a late enter event will not reveal the vinyl
            // until GoToCenter runs again.
            Initialize(Vinyl, clickCallback);
        }
        entering = false;
    }
}
