/*
 * Button that slides a plan picture in and out: the city hall picture moves on the left side, and
 * every other plan on the right. Half a second after being enabled it plays its enter animation.
 * On click it plays the exit animation and opens the matching picture window, whose close callback
 * plays the enter animation again.
 */
using UnityEngine;
using UnityEngine.UI;

public class AssaultPictureButton : NoFocusButton
{
    [SerializeField]
    private AssaultPlans Plan;

    [SerializeField]
    private Animator Animator;

    private static int ExitToRightHash = Animator.StringToHash("ExitToRight");
    private static int ExitToLeftHash = Animator.StringToHash("ExitToLeft");
    private static int EnterFromRightHash = Animator.StringToHash("EnterFromRight");
    private static int EnterFromLeftHash = Animator.StringToHash("EnterFromLeft");

    private void OnEnable() {
        this.Invoke("Enter", 0.5f);
    }

    private void Enter() {
        if (this.Plan == AssaultPlans.CityHall) {
            Animator.SetTrigger(EnterFromLeftHash);
        } else {
            Animator.SetTrigger(EnterFromRightHash);
        }
    }

    protected override void OnClick() {
        if(this.Plan == AssaultPlans.CityHall) {
            Animator.SetTrigger(ExitToLeftHash);
            BaseWindowSingleton<AssaultPictureCityHallWindow>.Instance.Show(() => {
                Animator.SetTrigger(EnterFromLeftHash);
            });
        } else {
            Animator.SetTrigger(ExitToRightHash);
            BaseWindowSingleton<AssaultPictureSlaughterHouseWindow>.Instance.Show(() => {
                Animator.SetTrigger(EnterFromRightHash);
            });
        }
    }

}
