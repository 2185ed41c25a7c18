/*
 * Runs the glasses-buying day: the shopping sequence plays first, then a greeting, then a question
 * with three answers, and only then is the heads list unlocked. Buy locks the list and, after a
 * short delay, spawns a buy window on the overlay canvas for the chosen item.
 */
using Rewired;
using SVGImporter;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class BuyingGlassesScreen : MonoBehaviour
{
    [SerializeField]
    GameObject Background;
    [SerializeField]
    ShoppingDayScreen ShoppingScreen;
    [SerializeField]
    UIGroupNavigation HeadsList;
    [SerializeField]
    CanvasGroup HeadsListCanvas;
    [SerializeField]
    Animator QuestionAnimator;
    [SerializeField]
    TextMeshProUGUI QuestionText;
    [SerializeField]
    InterrogationOptions Answers;
    [SerializeField]
    BuyGlassesWindow BuyWindowPrefab;
    [SerializeField]
    ListHint Hint;

    int itemIndex;

    public void Buy(int index)
    {
        // Locks the list so a second pick cannot start another window during the delay.
        HeadsListCanvas.interactable = false;
        itemIndex = index;
        // Invoke looks the method up by name, so the string must match ShowBuyWindow.
        Invoke("ShowBuyWindow", 0.1f);
    }

    void ShowBuyWindow()
    {
        var window = Instantiate(BuyWindowPrefab);
        DayStartScreen.PutOnOverlayCanvas(window.transform, true);
        window.Show(itemIndex);
    }

    IEnumerator Start()
    {
        Background.SetActive(false);
        ShoppingScreen.gameObject.SetActive(true);

        // Blocks until the shopping coroutine finishes, which ends with a fade-out that the
        // fade-in below reverses.
        yield return StartCoroutine(ShoppingScreen.DoShopping());

        ShoppingScreen.gameObject.SetActive(false);
        Background.SetActive(true);
        ScreenFade.FadeIn();

        HeadsListCanvas.interactable = false;
        yield return new WaitForSeconds(1.5f);
        QuestionText.text = TextDatabase.GetLocalizedText("BuyingGlassesGreetings");
        QuestionAnimator.SetBool("IsVisible", true);
        QuestionAnimator.SetBool("TextIsVisible", true);

        yield return new WaitForSeconds(0.5f);
        Hint.ShowContinueHint();
        // Waits for any button press before moving from the greeting to the question.
        yield return new WaitUntil(() => InputManager.AnyButtonDown);
        Hint.HideHints();

        QuestionAnimator.SetBool("IsVisible", false);
        yield return new WaitForSeconds(0.5f);
        QuestionText.text = TextDatabase.GetLocalizedText("BuyingGlassesQuestion");

        QuestionAnimator.SetBool("IsVisible", true);
        yield return new WaitForSeconds(0.5f);
        bool answerSelected = false;
        // Adds the answers 0.1 s apart; every answer sets the same flag, so the choice only
        // advances the scene.
        for (int i = 0; i < 3; i++)
        {
            Answers.AddNewButton(TextDatabase.GetLocalizedText("BuyingGlassesAnswer" + (i + 1)), ()=> answerSelected = true);
            yield return new WaitForSeconds(0.1f);
        }

        yield return new WaitForSeconds(0.5f);
        // Holds list selection and the hint until no window is open.
        yield return new WaitWhile(() => WindowManager.AnyWindowOpen);
        Answers.SelectList();
        Hint.ShowSelectHint();

        yield return new WaitUntil(()=>answerSelected);
        Hint.HideHints();

        yield return new WaitForSeconds(1);
        QuestionAnimator.SetBool("IsVisible", false);
        Answers.ExitAllButtons();

        yield return new WaitForSeconds(0.75f);
        Answers.ClearButtons();

        // The heads list only becomes usable here, so Buy cannot be reached before the dialogue
        // ends.
        HeadsListCanvas.interactable = true;
        HeadsList.Activate(true);
    }
}
