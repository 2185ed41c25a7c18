/*
 * Runs the torture step of a gang interrogation as a chain of coroutines. ShowOptions adds the
 * buttons. A choice runs ClearOptions and then its own step, and each step either rebuilds the
 * options or calls Finish. The GangInterrogation holds the suspect's state; this screen only reads
 * HP, WP and the faint, death and success flags after each action.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Torture part of a gang interrogation: offers the gang's torture options until the suspect
/// breaks, dies, or the player stops. A suspect who faints can be reanimated once; stopping gives
/// the interrogation up.
/// </summary>
public class GangTortureScreen : MonoBehaviour
{
    [SerializeField] private InterrogationOptions Options;
    [SerializeField] private Image HealthBar;
    [SerializeField] private Image WillBar;
    [SerializeField] private AudioSource TortureSound;

    private GangInterrogation interrogation;
    private Action callback;
    private Coroutine showing;

    /// <summary>
    /// Fainted and not yet brought back: only reanimating or stopping is offered.
    /// </summary>
    private bool IsUnconscious => interrogation.HasFainted && !interrogation.IsReanimated;

    public void Show(GangInterrogation interrogation, Action callback)
    {
        this.interrogation = interrogation;
        this.callback = callback;

        gameObject.SetActive(true);

        UpdateBars();

        // showing is kept so ClearOptions can stop this run if a choice comes before every button
        // is in.
        showing = StartCoroutine(ShowOptions());
    }

    private IEnumerator ShowOptions()
    {
        if (IsUnconscious)
        {
            Options.AddNewButton(TextDatabase.GetLocalizedText("Reanimate"), () =>
            {
                StartCoroutine(SelectReanimate());
            });
        }
        else
        {
            foreach (var torture in interrogation.Tortures)
            {
                // Each button's lambda captures its own copy of the torture, so a click applies
                // the option it was made for.
                var option = torture;
                Options.AddNewButton(option.Title, () =>
                {
                    StartCoroutine(SelectTorture(option));
                });

                // Buttons arrive 0.1 s apart: with three tortures, Stop is added at 0.3 s and the
                // list is selected at 0.8 s.
                yield return new WaitForSeconds(0.1f);
            }
        }

        Options.AddNewButton(TextDatabase.GetLocalizedText("StopTorture"), () =>
        {
            StartCoroutine(SelectStop());
        });

        yield return new WaitForSeconds(0.5f);

        Options.SelectList();
    }

    /// <summary>
    /// A choice made while the options are still coming in stops the rest from being added.
    /// </summary>
    private IEnumerator ClearOptions()
    {
        StopCoroutine(showing);

        Options.ExitAllButtons();

        yield return new WaitForSeconds(0.5f);

        Options.ClearButtons();
    }

    private IEnumerator SelectTorture(TortureOption torture)
    {
        // Waiting on ClearOptions means the torture is applied only after the old buttons have
        // exited and been removed, half a second later.
        yield return ClearOptions();

        interrogation.UseTorture(torture);

        TortureSound.clip = torture.Sound;
        TortureSound.Play();

        UpdateBars();

        // The pause lets the sound and bar change play before the outcome is checked.
        yield return new WaitForSeconds(1f);

        if (interrogation.IsDead)
        {
            // UseTorture has already given the interrogation up.
            BaseWindowSingleton<GangInterrogationMessageWindow>.Instance.Show(interrogation.Name,
                TextDatabase.GetLocalizedText("SuspectDiedUnderTorture"), "Messages/Torture/SuspectDied", Finish);
        }
        else if (interrogation.IsTortureSuccessful)
        {
            Finish();
        }
        else if (IsUnconscious)
        {
            // After the message, ShowOptions sees IsUnconscious and offers only Reanimate and
            // Stop.
            BaseWindowSingleton<GangInterrogationMessageWindow>.Instance.Show(interrogation.Name,
                TextDatabase.GetLocalizedText("SuspectFaintedUnderTorture"), "Messages/Torture/SuspectFainted", () =>
                {
                    showing = StartCoroutine(ShowOptions());
                });
        }
        else
        {
            showing = StartCoroutine(ShowOptions());
        }
    }

    private IEnumerator SelectReanimate()
    {
        yield return ClearOptions();

        interrogation.Reanimate();

        UpdateBars();

        // Once reanimated, IsUnconscious is false, so the full torture list comes back.
        showing = StartCoroutine(ShowOptions());
    }

    private IEnumerator SelectStop()
    {
        yield return ClearOptions();

        // Stopping marks the interrogation as failed before the callback runs.
        interrogation.Fail();

        Finish();
    }

    private void UpdateBars()
    {
        // Image.fillAmount is clamped to 0..1, so values outside that range show an empty or full
        // bar.
        HealthBar.fillAmount = interrogation.HP;
        WillBar.fillAmount = interrogation.WP;
    }

    private void Finish()
    {
        gameObject.SetActive(false);

        // The callback is cleared before it is called, so it runs once, and a Show made from
        // inside it keeps the callback that Show sets.
        var temp = callback;
        callback = null;
        temp();
    }
}
