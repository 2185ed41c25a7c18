/*
 * Runs a gang interrogation as a chain of coroutines. Show fades out, closes the gang screen and
 * opens this screen. OnOpen fades in, opens the dossier and starts the question loop once the
 * dossier closes. Each question pack is shown in turn: a right pick moves to the next pack, and a
 * wrong pick repeats the same pack without its used questions. The second wrong pick ends the
 * questioning. Success leads to a confession. Failure offers torture or ending the interrogation,
 * and ending must be confirmed. Every path finishes in ShowGangScreenCoroutine, which returns to
 * the gang screen.
 */
using System.Collections;
using SVGImporter;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class GangInterrogationScreen : BaseWindowSingleton<GangInterrogationScreen>
{
    [SerializeField] private SVGImage InterrogationImage;
    [SerializeField] private GangInterrogationAnswerItem Answer;
    [SerializeField] private InterrogationOptions Options;
    [SerializeField] private ListHint Hint;
    [SerializeField] private GangTortureScreen TortureScreen;

    private GangInterrogation interrogation;
    private GangInterrogationQuestion selectedQuestion;
    /// <summary>
    /// Makes the name prompt appear only before the first pack of this interrogation.
    /// </summary>
    private bool firstQuestion;

    public void Show(GangInterrogation interrogation)
    {
        this.interrogation = interrogation;

        InterrogationImage.vectorGraphics = interrogation.InterrogationImage;

        ScreenFade.FadeOut(() =>
        {
            BaseWindowSingleton<GangScreen>.Instance.Close();

            Open();
        });
    }

    public void OpenDossier()
    {
        BaseWindowSingleton<GangInterrogationDossier>.Instance.Open();
    }

    protected override void OnOpen()
    {
        ScreenFade.FadeIn(null);

        BaseWindowSingleton<GangInterrogationDossier>.Instance.Initialize(interrogation);
        BaseWindowSingleton<GangInterrogationDossier>.Instance.Open();

        if (GameSettings.Current.Tutorial.GangTortureEnabled && GameSettings.Current.Tutorial.GangTortureShown == false)
        {
            BaseWindowSingleton<DeputyGenericTutorialWindow>.Instance.Show(TextDatabase.GetLocalizedText("GangTortureTutorialMessage2"), true, null);
        }

        StartCoroutine(InterrogateCoroutine());
    }

    private IEnumerator InterrogateCoroutine()
    {
        // Questioning starts only after the player closes the dossier opened in OnOpen.
        yield return new WaitWhile(() => BaseWindowSingleton<GangInterrogationDossier>.Instance.IsOpen);

        var wrongQuestions = 0;

        firstQuestion = true;

        // The header has no increment; i moves only on a right pick. Wrong picks are counted
        // across all packs. Example: right on pack 0 gives i=1, then two wrong picks on pack 1
        // reach 2 and break.
        for (int i = 0; i < interrogation.QuestionPacks.Count;)
        {
            var pack = interrogation.QuestionPacks[i];

            StartCoroutine(ShowQuestions(pack));

            // Reset before waiting; ShowAnswer sets this field only after the old buttons are
            // cleared.
            selectedQuestion = null;

            yield return new WaitUntil(() => selectedQuestion != null);

            if (selectedQuestion.IsRight == true)
            {
                i += 1;
            }
            else
            {
                wrongQuestions += 1;

                if (wrongQuestions == 2)
                {
                    break;
                }
            }
        }

        // Fewer than two wrong picks means the loop ran through every pack without breaking.
        if (wrongQuestions < 2)
        {
            Answer.Hide();

            yield return new WaitForSeconds(0.5f);

            // Success is recorded before the confession is shown.
            interrogation.Success();

            BaseWindowSingleton<InterrogationConfessionWindow>.Instance.Show(interrogation.Confession, () =>
            {
                StartCoroutine(ShowGangScreenCoroutine());
            });
        }
        else
        {
            StartCoroutine(ShowTortureOptions());
        }
    }

    private IEnumerator ShowQuestions(GangInterrogationQuestionPack pack)
    {
        if (firstQuestion == true)
        {
            Answer.Show($"<b>{interrogation.Name}...</b>");

            firstQuestion = false;
        }

        yield return new WaitForSeconds(0.5f);

        foreach (var question in pack)
        {
            // Questions already asked are dropped when a pack is shown again after a wrong pick.
            if (question.IsUsed == true)
                continue;

            AddQuestion(question);

            yield return new WaitForSeconds(0.1f);
        }

        yield return new WaitForSeconds(0.5f);

        // The list is selected and the hint shown only once this window has focus.
        yield return new WaitUntil(() => HasFocus);

        Options.SelectList();

        Hint.ShowSelectHint();
    }

    private void AddQuestion(GangInterrogationQuestion question)
    {
        Options.AddNewButton(question.Question, () =>
        {
            StartCoroutine(ShowAnswer(question));
        });
    }

    private IEnumerator ShowAnswer(GangInterrogationQuestion question)
    {
        Hint.HideHints();

        // Marked as used before the answer is shown, so a repeat of this pack leaves it out.
        question.IsUsed = true;

        Answer.Show($"<b>{interrogation.Name}:</b> {question.Answer}");

        yield return new WaitForSeconds(0.75f);

        Hint.ShowContinueHint();

        // The next pack waits until this window has focus and any button is pressed.
        yield return new WaitUntil(() => HasFocus && InputManager.AnyButtonDown == true);

        Hint.HideHints();

        Options.ExitAllButtons();

        yield return new WaitForSeconds(0.5f);

        Options.ClearButtons();

        // Set last, this releases the WaitUntil in InterrogateCoroutine, so the next pack's
        // buttons appear only after these are cleared.
        selectedQuestion = question;
    }

    private IEnumerator ShowTortureOptions()
    {
        // The torture option is added first and the end option 0.1 s later.
        AddTortureOption(true);

        yield return new WaitForSeconds(0.1f);

        AddTortureOption(false);

        yield return new WaitForSeconds(0.5f);

        if (GameSettings.Current.Tutorial.GangTortureEnabled && GameSettings.Current.Tutorial.GangTortureShown == false)
        {
            BaseWindowSingleton<DeputyGenericTutorialWindow>.Instance.Show(TextDatabase.GetLocalizedText("GangTortureTutorialMessage3"), true, null);
        }

        yield return new WaitUntil(() => HasFocus);

        Options.SelectList();
    }

    private void AddTortureOption(bool shouldTorture)
    {
        string text = null;

        if (shouldTorture == true)
        {
            text = TextDatabase.GetLocalizedText("StartTorture");
        }
        else
        {
            text = TextDatabase.GetLocalizedText("EndInterrogation");
        }

        Options.AddNewButton(text, () =>
        {
            StartCoroutine(SelectTortureOption(shouldTorture));
        });
    }

    private IEnumerator SelectTortureOption(bool shouldTorture)
    {
        // Both choices wait 0.75 s before anything happens.
        yield return new WaitForSeconds(0.75f);

        if (shouldTorture == true)
        {
            StartCoroutine(AcceptTortureOptions(shouldTorture));
        }
        else
        {
            // Let player cancel the decision via window
            Options.ExitAllButtons();

            yield return new WaitForSeconds(0.5f);

            Options.ClearButtons();

            // Confirming ends the interrogation; declining rebuilds the two options, because the
            // buttons were already cleared.
            BaseWindowSingleton<ConfirmationWindow>.Instance.Show(TextDatabase.GetLocalizedText("StopTortureConfirmationMessage"), (sure) =>
            {
                if (sure == true)
                {
                    Options.ClearButtons();

                    StartCoroutine(AcceptTortureOptions(shouldTorture));
                }
                else
                {
                    StartCoroutine(ShowTortureOptions());
                }
            });
        }
    }

    private IEnumerator AcceptTortureOptions(bool shouldTorture)
    {
        Answer.Hide();

        Options.ExitAllButtons();

        yield return new WaitForSeconds(0.5f);

        Options.ClearButtons();

        if (shouldTorture == true)
        {
            // After torture, a success shows the confession before returning to the gang screen; a
            // failure returns directly.
            TortureScreen.Show(interrogation, () =>
            {
                if (interrogation.IsTortureSuccessful == true)
                {
                    BaseWindowSingleton<InterrogationConfessionWindow>.Instance.Show(interrogation.Confession, () =>
                    {
                        StartCoroutine(ShowGangScreenCoroutine());
                    });
                }
                else
                {
                    StartCoroutine(ShowGangScreenCoroutine());
                }
            });
        }
        else
        {
            // Ending without torture records the interrogation as failed.
            interrogation.Fail();

            StartCoroutine(ShowGangScreenCoroutine());
        }
    }

    private IEnumerator ShowGangScreenCoroutine()
    {
        // Every path passes here, so the torture tutorial messages are marked as shown and saved,
        // and they do not appear in later interrogations.
        if (GameSettings.Current.Tutorial.GangTortureEnabled && GameSettings.Current.Tutorial.GangTortureShown == false)
        {
            GameSettings.Current.Tutorial.GangTortureShown = true;
            GameSettings.Current.Save();
        }

        // The screen swap happens while faded out: wait 0.5 s, close, show the gang screen, wait
        // 0.5 s, then fade in.
        ScreenFade.FadeOut(null);

        yield return new WaitForSeconds(0.5f);

        Close();

        BaseWindowSingleton<GangScreen>.Instance.Show(interrogation.Gang);

        yield return new WaitForSeconds(0.5f);

        ScreenFade.FadeIn(null);
    }
}
