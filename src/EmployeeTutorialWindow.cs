/*
 * Steps through four tutorial pages about the employee card, swapping localized title, text and
 * button label per page. Page 2 highlights professionalism and page 3 energy. Open restarts at
 * page 1, and OnProceed advances or closes on the last page.
 */
using System.Collections;
using Rewired;
using UnityEngine;

public class EmployeeTutorialWindow : GenericTutorialWindow
{
    /// <summary>
    /// Pages are numbered from 1 and used in the text keys, so page 3 reads
    /// "EmployeeCardTutorial3Title" and "EmployeeCardTutorial3".
    /// </summary>
    private const int lastTutorial = 4;

    [SerializeField]
    private EmployeeCard Card;

    [SerializeField]
    private Animator ProfessionalismOverlay;

    [SerializeField]
    private Animator EnergyOverlay;

    private int currentTutorial = 1;

    public override void Open()
    {
        base.Open();
        currentTutorial = 1;
        // Page 1 skips the fade-out and shows its text straight away.
        StartCoroutine(UpdateTutorial());
    }

    /// <summary>
    /// Bound to the window's button; each press starts a fresh coroutine.
    /// </summary>
    public void OnProceed()
    {
        if (currentTutorial == lastTutorial)
        {
            Close();
        }
        else
        {
            ++currentTutorial;
            StartCoroutine(UpdateTutorial());
        }
    }

    private IEnumerator UpdateTutorial()
    {
        if (currentTutorial > 1)
        {
            // The 0.4 second wait lets the old text fade out before it is replaced.
            FadeText(false);
            yield return new WaitForSeconds(0.4f);
        }

        Title.text = TextDatabase.GetLocalizedText("EmployeeCardTutorial" + currentTutorial + "Title");
        Text.text = TextDatabase.GetLocalizedText("EmployeeCardTutorial" + currentTutorial);
        // Only the last page labels the button "Close", matching OnProceed closing there.
        if (currentTutorial < lastTutorial)
        {
            ButtonText.text = TextDatabase.GetLocalizedText("Proceed");
        }
        else
        {
            ButtonText.text = TextDatabase.GetLocalizedText("Close");
        }

        switch (currentTutorial)
        {
            case 2:
                ProfessionalismOverlay.SetBool("IsVisible", true);
                EnergyOverlay.SetBool("IsVisible", false);
                break;
            case 3:
                ProfessionalismOverlay.SetBool("IsVisible", false);
                EnergyOverlay.SetBool("IsVisible", true);
                break;
            // Pages 1 and 4 show neither overlay.
            default:
                ProfessionalismOverlay.SetBool("IsVisible", false);
                EnergyOverlay.SetBool("IsVisible", false);
                break;
        }

        FadeText(true);
    }

    private void FadeText(bool fadeIn)
    {
        Title.GetComponent<Animator>().SetBool("IsVisible", fadeIn);
        Text.GetComponent<Animator>().SetBool("IsVisible", fadeIn);
        ButtonText.GetComponent<Animator>().SetBool("IsVisible", fadeIn);
    }
}
