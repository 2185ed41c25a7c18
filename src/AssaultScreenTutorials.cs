/*
 * Shows tutorial popups when the assault screen opens. The first time, it saves a flag and starts
 * a chain: tutorial 2, then the active team lead's info. That info's first callback shows tutorial
 * 3; its second shows the armored vehicle's info, with tutorial 4, if the vehicle is active. On
 * later openings it shows only tutorial 5, and only on the final day after the shift has finished.
 */
using UnityEngine;
using System.Collections;
using System;

public class AssaultScreenTutorials : MonoBehaviour
{
    [SerializeField]
    private SquadListItem TeamLead1;

    [SerializeField]
    private SquadListItem TeamLead2;

    [SerializeField]
    private SquadListItem ArmoredVehicle;

    void Awake() {
        BaseWindowSingleton<AssaultScreen>.Instance.OnOpenEvent += new WindowEvent(AssaultScreenOpened);
    }

    private void AssaultScreenOpened() {
        if (!GameSettings.Current.Tutorial.AssaultScreenShown) {
            // The flag is saved before the chain starts, so it holds even if the chain is not
            // finished.
            GameSettings.Current.Tutorial.AssaultScreenShown = true;
            GameSettings.Current.Save();
            this.StartCoroutine(this.TutorialCoroutine());
        } else if (GameManager.State.Climax.IsFinalDay && GameManager.State.ShiftFinished) {
            ShowTutorial(5, null);
        }
    }

    private IEnumerator TutorialCoroutine() {        
        ShowTutorial(2, delegate () {
            // Whichever team lead item is active in the hierarchy is used; TeamLead2 is the
            // fallback.
            var activeTeamLead = TeamLead1.gameObject.activeInHierarchy ? TeamLead1 : TeamLead2;
            activeTeamLead.ShowInfo(delegate () {
                ShowTutorial(3, null);
            }, delegate () {
                if (ArmoredVehicle.gameObject.activeInHierarchy) {
                    ArmoredVehicle.ShowInfo(delegate () {
                        ShowTutorial(4, null);
                    }, null);
                }
            });
        });
        yield return new WaitForSeconds(1);
    }

    private void ShowTutorial(int index, Action callback) {
        // Example: index 2 reads the keys ClimaxTutorialTitle2 and ClimaxTutorialText2.
        String title = TextDatabase.GetLocalizedText("ClimaxTutorialTitle" + index);
        String text = TextDatabase.GetLocalizedText("ClimaxTutorialText" + index);
        String buttonText = TextDatabase.GetLocalizedText("Proceed");
        GenericTutorialSingletonWindow.Instance.Show(title, text, buttonText, callback);
    }
}
