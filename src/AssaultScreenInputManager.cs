/*
 * Controls the assault planning screen. On enable it shows only the plan view and squad list for
 * the chosen assault plan. Each frame it switches the squad and notes lists from the Calls and
 * Messages buttons and keeps the Clear All and Assault buttons in step with deployment. Starting
 * the assault asks for confirmation, fades out, hides the plan and computes the result. It then
 * shows the plan's success screen, or plays a story scene and offers a retry. The startedAssault
 * flag blocks clearing, a second start and per-frame input until Retry resets it.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class AssaultScreenInputManager : MonoBehaviour
{
    [SerializeField]
    private ClimaxNoteList NoteList;

    [SerializeField]
    private SquadList NationalGuard;

    [SerializeField]
    private SquadList PrivateSWAT;

    [SerializeField]
    private AssaultPlanUI SlaughterHouse;

    [SerializeField]
    private AssaultPlanUI CityHall;

    [SerializeField]
    private Button ClearAllButton;

    [SerializeField]
    private Button CloseButton;

    [SerializeField]
    private Button AssaultButton;

    [SerializeField]
    private GameObject Background;

    [SerializeField]
    private AssaultSuccessScreen CityHallSuccess;

    [SerializeField]
    private AssaultSuccessScreen SlaughterHouseSuccess;

    private bool startedAssault;
    private SquadList activeSquad;
    private AssaultPlanUI activePlan;


    public void ClearAll() {
        // Any plan other than the slaughterhouse clears the city hall markers.
        if (!startedAssault) {
            if (GameManager.State.Climax.AssaultPlan == AssaultPlans.SlaughterHouse) {
                this.SlaughterHouse.ClearAllMarkers();
            } else {
                this.CityHall.ClearAllMarkers();
            }
        }
    }

    public void StartTheAssault() {
        if (startedAssault) {
            return;
        }
        BaseWindowSingleton<ConfirmationWindow>.Instance.Show(
            TextDatabase.GetLocalizedText("AssaultConfirmation"),
            delegate (bool result) {
                if (result) {
                    // Set only after confirmation, so declining the dialog leaves the screen
                    // usable.
                    this.startedAssault = true;
                    ScreenFade.FadeOut(delegate () {
                        this.HideEverything();
                        // CalculateResults has to run before Won is read.
                        GameManager.State.Climax.CalculateResults();
                        if (GameManager.State.Climax.Won) {
                            if (GameManager.State.Climax.AssaultPlan == AssaultPlans.CityHall) {
                                this.CityHallSuccess.Show();
                            } else {
                                this.SlaughterHouseSuccess.Show();
                            }
                            ScreenFade.FadeIn();
                        } else {
                            // Losing plays the SSNIPER story scene and then the failure window.
                            StoryScenePlayer.PlayScene("SSNIPER", delegate (int temp) {
                                // Quitting leaves the screen as it is while the game ends.
                                BaseWindowSingleton<AssaultFailedWindow>.Instance.Show(delegate (bool retry) {
                                    if (retry) {
                                        // Retry restores the hidden views and clears
                                        // startedAssault before fading back in.
                                        Retry();
                                        ScreenFade.FadeIn();
                                    }
                                });
                            });                            
                        }
                    });
                }
            }
        );
    }

    private void OnEnable() {
        // Exactly one plan view and one squad list end up active: city hall pairs with the private
        // SWAT list, and any other plan with the National Guard list. activePlan and activeSquad
        // point at them for Update.
        if (GameManager.State.Climax.AssaultPlan == AssaultPlans.CityHall) {
            this.SlaughterHouse.gameObject.SetActive(false);
            this.NationalGuard.gameObject.SetActive(false);
            this.CityHall.gameObject.SetActive(true);
            activePlan = this.CityHall;
            PrivateSWAT.gameObject.SetActive(true);
            activeSquad = this.PrivateSWAT;
        } else {
            this.SlaughterHouse.gameObject.SetActive(true);
            this.activePlan = this.SlaughterHouse;
            this.NationalGuard.gameObject.SetActive(true);
            activeSquad = this.NationalGuard;
            this.CityHall.gameObject.SetActive(false);
            this.PrivateSWAT.gameObject.SetActive(false);
        }
        // The Assault button replaces Close only on the final climax day after the shift has
        // finished.
        bool lastDay = GameManager.State.Climax.IsFinalDay && GameManager.State.ShiftFinished;
        this.AssaultButton.gameObject.SetActive(lastDay);
        this.CloseButton.gameObject.SetActive(!lastDay);
        UpdateButtons();
    }

    private void Update() {
        if (this.startedAssault) {
            return;
        }
        // While the screen lacks focus or a unit is being dragged, both lists are switched off and
        // the button refresh is skipped.
        if (!BaseWindowSingleton<AssaultScreen>.Instance.HasFocus || activePlan.IsDragging) {
            this.activeSquad.Deactivate();
            this.NoteList.Deactivate();
            return;
        }
        // GetButton reads a held button. Calls takes precedence if both buttons are held.
        if (InputManager.GetButton("Calls")) {
            this.activeSquad.Activate();
            this.NoteList.Deactivate();
        } else if (InputManager.GetButton("Messages")) {
            this.activeSquad.Deactivate();
            this.NoteList.Activate();
        } else {
            this.activeSquad.Deactivate();
            this.NoteList.Deactivate();
        }
        UpdateButtons();        
    }

    /// <summary>
    /// Clear All is enabled when at least one unit has a slot, and Assault when every unit does.
    /// With no units, Assault is enabled and Clear All is not.
    /// </summary>
    private void UpdateButtons() {
        bool someoneDeployed = false;
        bool everyoneDeployed = true;
        List<AssaultUnit> units = GameManager.State.Climax.Units;
        for(var i = 0; i < units.Count; i++) {
            if(units[i].CurrentSlot == AssaultSlots.None) {
                everyoneDeployed = false;
            } else {
                someoneDeployed = true;
            }
        }
        ClearAllButton.interactable = someoneDeployed;
        AssaultButton.interactable = everyoneDeployed;
    }

    private void HideEverything() {
        this.Background.SetActive(false);
        this.CityHall.gameObject.SetActive(false);
        this.SlaughterHouse.gameObject.SetActive(false);
        this.NationalGuard.gameObject.SetActive(false);
        this.PrivateSWAT.gameObject.SetActive(false);
    }

    /// <summary>
    /// Nothing here clears the markers. activePlan and activeSquad keep the values OnEnable set.
    /// </summary>
    public void Retry() {
        this.startedAssault = false;
        this.Background.SetActive(true);
        if (GameManager.State.Climax.AssaultPlan == AssaultPlans.CityHall) {
            this.CityHall.gameObject.SetActive(true);
            this.PrivateSWAT.gameObject.SetActive(true);
        } else {
            this.SlaughterHouse.gameObject.SetActive(true);
            this.NationalGuard.gameObject.SetActive(true);
        }
    }
}
