/*
 * Drives a UI story element through an Animator. Layer 0 holds the element's own visibility and
 * layer 1 holds its content, switched by the IsVisible and IsContentVisible bool parameters. Each
 * public call sets a bool and starts a coroutine that polls the chosen layer every frame until the
 * layer stops transitioning and sits in the state named Visible or Hidden. The coroutine then runs
 * the optional callback. Only the layer-0 pair updates the IsVisible property.
 */
using System;
using System.Collections;
using UnityEngine;

public class BaseStoryElement : MonoBehaviour
{
    private static string VisibleStateName = "Visible";
    private static int IsVisibleHash = Animator.StringToHash("IsVisible");

    private static string HiddenStateName = "Hidden";
    private static int IsContentVisibleHash = Animator.StringToHash("IsContentVisible");

    [SerializeField]
    private Animator Animator;

    /// <summary>
    /// Set only after a layer-0 show or hide completes, right after its callback runs, so inside a
    /// callback it still holds the old value.
    /// </summary>
    public bool IsVisible
    {
        get;
        private set;
    }


    public virtual void Show(Action callback = null)
    {
        gameObject.SetActive(true);
        StartCoroutine(ShowCoroutine(callback));
    }

    public virtual void Hide(Action callback = null)
    {
        // StartCoroutine fails on an inactive GameObject, so hiding an inactive element is
        // skipped. Hide itself never deactivates the object.
        if (!gameObject.activeInHierarchy)
            return;

        StartCoroutine(HideCoroutine(callback));
    }

    public virtual void ShowContent(Action callback = null)
    {
        StartCoroutine(ShowContentCoroutine(callback));
    }

    public virtual void HideContent(Action callback = null)
    {
        StartCoroutine(HideContentCoroutine(callback));
    }

    private IEnumerator ShowCoroutine(Action callback = null)
    {
        Animator.SetBool(IsVisibleHash, true);
        var isVisible = false;

        while (!isVisible)
        {
            // While a transition is running, the current state can still report the old name, so
            // it is read only once the layer settles.
            if (!Animator.IsInTransition(0))
            {
                isVisible = Animator.GetCurrentAnimatorStateInfo(0).IsName(VisibleStateName);
            }
            // The callback fires on the frame after the target state is found.
            yield return 0;

            if (isVisible)
            {
                if (callback != null)
                    callback();

                IsVisible = true;
            }
        }
    }

    private IEnumerator HideCoroutine(Action callback = null)
    {
        Animator.SetBool(IsVisibleHash, false);
        var isHidden = false;

        while (!isHidden)
        {
            if (!Animator.IsInTransition(0))
            {
                isHidden = Animator.GetCurrentAnimatorStateInfo(0).IsName(HiddenStateName);
            }
            yield return 0;

            if (isHidden)
            {
                if (callback != null)
                    callback();

                IsVisible = false;
            }
        }
    }

    private IEnumerator ShowContentCoroutine(Action callback = null)
    {
        // The element's own visibility is requested too, so showing content on a hidden element
        // also brings the element in.
        Animator.SetBool(IsVisibleHash, true);
        Animator.SetBool(IsContentVisibleHash, true);
        var isVisible = false;

        while (!isVisible)
        {
            if (!Animator.IsInTransition(1))
            {
                isVisible = Animator.GetCurrentAnimatorStateInfo(1).IsName(VisibleStateName);
            }
            yield return 0;

            if (isVisible)
            {
                if (callback != null)
                    callback();
            }
        }
    }

    private IEnumerator HideContentCoroutine(Action callback = null)
    {
        Animator.SetBool(IsContentVisibleHash, false);
        var isHidden = false;

        while (!isHidden)
        {
            if (!Animator.IsInTransition(1))
            {
                isHidden = Animator.GetCurrentAnimatorStateInfo(1).IsName(HiddenStateName);
            }
            yield return 0;

            if (isHidden)
            {
                if (callback != null)
                    callback();
            }
        }
    }


    /// <summary>
    /// Unity calls Reset when the component is added or reset in the editor, taking the Animator
    /// from the same GameObject.
    /// </summary>
    protected virtual void Reset()
    {
        Animator = GetComponent<Animator>();
    }
}
