/*
 * Switches between a select hint and a continue hint, each driven by an IsVisible animator bool.
 * Each show method sets one bool and clears the other, and HideHints clears both.
 */
using UnityEngine;

public class ListHint : MonoBehaviour
{
    [SerializeField]
    private Animator SelectAnimator;

    [SerializeField]
    private Animator ContinueAnimator;

    private static int IsVisibleHash = Animator.StringToHash("IsVisible");

    public void ShowSelectHint()
    {
        SelectAnimator.SetBool(IsVisibleHash, true);
        ContinueAnimator.SetBool(IsVisibleHash, false);
    }

    public void ShowContinueHint()
    {
        SelectAnimator.SetBool(IsVisibleHash, false);
        ContinueAnimator.SetBool(IsVisibleHash, true);
    }

    public void HideHints()
    {
        SelectAnimator.SetBool(IsVisibleHash, false);
        ContinueAnimator.SetBool(IsVisibleHash, false);
    }
}
