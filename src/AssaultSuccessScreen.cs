/*
 * Plays the win sequence for the chosen plan. It activates its object, waits four seconds, shows a
 * message window and then a letter window, and finally loads the DayStart level. Each window's
 * callback clears a shared waiting flag that WaitWhile polls, so each step starts only after the
 * previous window closes.
 */
using UnityEngine;
using System.Collections;

public class AssaultSuccessScreen : MonoBehaviour
{
    public void Show() {
        this.gameObject.SetActive(true);
        this.StartCoroutine(this.SuccessCoroutine());
    }

    private IEnumerator SuccessCoroutine() {
        // The plan is read once, before the wait, and used for both windows.
        AssaultPlans plan = GameManager.State.Climax.AssaultPlan;
        yield return new WaitForSeconds(4);
        string title = string.Empty;
        string message = string.Empty;
        string image = string.Empty;
        if (plan == AssaultPlans.CityHall) {
            title = TextDatabase.GetLocalizedText("ClimaxCityHallSuccessTilte");
            message = TextDatabase.GetLocalizedText("ClimaxCityHallSuccessMessage");
            image = "Messages/Climax/CityHall";
        } else {
            title = TextDatabase.GetLocalizedText("ClimaxSlaughterHouseSuccessTilte");
            message = TextDatabase.GetLocalizedText("ClimaxSlaughterHouseSuccessMessage");
            image = "Messages/Climax/SlaughterHouse";
        }
        bool waiting = true;
        BaseWindowSingleton<GenericMessageWindow>.Instance.Show(title, string.Empty, message, image, string.Empty, false, delegate () {
            waiting = false;
        }, null);
        yield return new WaitWhile(delegate () {
            return waiting;
        });

        string sender = string.Empty;
        string letterMessage = string.Empty;
        if (plan == AssaultPlans.CityHall) {
           
            sender = TextDatabase.GetLocalizedText("ClimaxCityHallSuccessSender");
            letterMessage = TextDatabase.GetLocalizedText("ClimaxCityHallSuccessMessage2");
        } else {
            
            sender = TextDatabase.GetLocalizedText("ClimaxSlaughterHouseSuccessSender");
            letterMessage = TextDatabase.GetLocalizedText("ClimaxSlaughterHouseSuccessMessage2");
        }
        // The flag must be set back to true before the second window opens, or WaitWhile would
        // pass at once.
        waiting = true;
        BaseWindowSingleton<ClimaxLetterWindow>.Instance.Show(letterMessage, sender, delegate () {
            waiting = false;
        });
        yield return new WaitWhile(delegate () {
            return waiting;
        });
        // Reached only after the letter window's callback has run.
        GameLevelManager.LoadLevel("DayStart", true, null);
    }
}
