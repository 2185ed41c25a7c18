/*
 * Shows and hides an animated siren through an IsVisible animator bool. Showing also activates the
 * object, while hiding only clears the bool.
 */
using UnityEngine;

public class SirenAnimation : MonoBehaviour
{
    [SerializeField]
    private Animator Animator;

    private bool isVisible;
    public bool IsVisible
    {
        get { return isVisible; }
        set
        {
            if (isVisible == value) 
                return;

            isVisible = value;
            SetVisibility();
        }
    }

    private static int IsVisibleHash = Animator.StringToHash("IsVisible");

    private void Reset()
    {
        Animator = GetComponent<Animator>();
    }

    private void OnEnable()
    {
        // Resetting on enable without touching the animator lets the next IsVisible = true take
        // effect after reactivation.
        isVisible = false;
    }

    private void SetVisibility()
    {
        if (isVisible) {
            gameObject.SetActive(true);
        }

        Animator.SetBool(IsVisibleHash, isVisible);
    }
}
