/*
 * Two-stage modal prompt: a confirmation message with yes and no, optionally followed by a result
 * message dismissed with OK. Show takes exclusive input focus and stores accept and close
 * callbacks. OnYes runs the accept callback and then either shows the result or finishes; OnNo and
 * OnOK hide the prompt and run the close callback. Two flags track which stage is visible, and
 * each handler checks them so presses meant for the other stage are ignored. Enabling or disabling
 * the object hides any prompt still showing.
 */
using System;
using TMPro;
using UnityEngine;

public class ConfirmationMessage : MonoBehaviour 
{
    [SerializeField]
    Animator ConfirmationMessageAnimator;
    [SerializeField]
    TextMeshProUGUI ConfirmationMessageText;
    [SerializeField]
    Animator ResultMessageAnimator;
    [SerializeField]
    TextMeshProUGUI ResultMessageText;

    static int IsVisibleHash = Animator.StringToHash("IsVisible");

    bool isShowingConfirmation;
    bool isShowingResult;
    bool shouldShowResult;

    Action acceptCallback, closeCallback;

    public void Show(string confirmationMessage, string resultMessage, Action acceptCallback, Action closeCallback)
    {
        InputManager.GetExclusiveFocus(gameObject);

        this.acceptCallback = acceptCallback;
        this.closeCallback = closeCallback;
        isShowingConfirmation = true;
        isShowingResult = false;

        ConfirmationMessageText.text = confirmationMessage;
        ConfirmationMessageAnimator.SetBool(IsVisibleHash, true);

        // A null or empty result message means Yes finishes at once instead of showing a second
        // stage.
        shouldShowResult = !string.IsNullOrEmpty(resultMessage);
        if (shouldShowResult)
        {
            ResultMessageText.text = resultMessage;
        }
        // The result panel always starts hidden and appears only after Yes.
        ResultMessageAnimator.SetBool(IsVisibleHash, false);
    }

    public void Hide()
    {
        // The early return means exclusive focus is released only while a stage is actually
        // showing.
        if (!isShowingConfirmation && !isShowingResult)
            return;

        InputManager.ReleaseExclusiveFocus();

        ConfirmationMessageAnimator.SetBool(IsVisibleHash, false);
        ResultMessageAnimator.SetBool(IsVisibleHash, false);

        isShowingConfirmation = false;
        isShowingResult = false;
    }

    public void OnYes()
    {
        if (!isShowingConfirmation)
            return;

        // The flag is cleared before the accept callback runs, so a repeated Yes during it is
        // ignored.
        isShowingConfirmation = false;
        RaiseCallback(ref acceptCallback);
        ConfirmationMessageAnimator.SetBool(IsVisibleHash, false);

        if (shouldShowResult)
        {
            ResultMessageAnimator.SetBool(IsVisibleHash, true);
            isShowingResult = true;
        }
        else
        {
            // With no result stage the prompt ends here, so focus is released directly instead of
            // through Hide.
            InputManager.ReleaseExclusiveFocus();
            RaiseCallback(ref closeCallback);
        }
    }

    public void OnNo()
    {
        if (!isShowingConfirmation)
            return;

        Hide();
        RaiseCallback(ref closeCallback);
    }

    public void OnOK()
    {
        if (!isShowingResult)
            return;

        Hide();
        RaiseCallback(ref closeCallback);
    }

    void OnEnable()
    {
        Hide();
    }

    void OnDisable()
    {
        Hide();
    }

    void RaiseCallback(ref Action callback)
    {
        // The field is cleared before the call, so each callback runs at most once per Show. A
        // callback that calls Show again keeps the new callbacks it set.
        var currentCallback = callback;
        callback = null;
        if (currentCallback != null)
            currentCallback();
    }
}
