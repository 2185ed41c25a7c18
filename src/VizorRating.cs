/*
 * Shows a rating from 0 to 3 for city hall, the mafia or the police station as rows of thumbs up
 * and thumbs down, or a question mark when the rating is unknown. GetRating picks the loyalty
 * value and three thresholds for the serialized Type and places the loyalty between them.
 * Initialize turns on that many thumbs up and 3 minus that many thumbs down.
 */
using System;
using UnityEngine;

public class VizorRating : MonoBehaviour {
    [SerializeField]
    private VizorRatingTypes Type;
    [SerializeField]
    private GameObject[] ThumbsUp;
    [SerializeField]
    private GameObject[] ThumbsDown;
    [SerializeField]
    private GameObject QuestionMark;

    public void Initialize() {
        int rating = GetRating();

        // -1 comes only from the police station rating while a new snitch can be hired.
        if (rating == -1) {
            QuestionMark.SetActive(true);
            for (int i = 0; i < ThumbsUp.Length; i++) {
                ThumbsUp[i].SetActive(false);
            }
            for (int i = 0; i < ThumbsDown.Length; i++) {
                ThumbsDown[i].SetActive(false);
            }
            return;
        }

        QuestionMark.SetActive(false);
        for (int i = 0; i < ThumbsUp.Length; i++) {
            // Example: rating 2 turns on ThumbsUp[0] and [1] and ThumbsDown[0]; every other
            // element is off.
            ThumbsUp[i].SetActive(i < rating);
        }
        for (int i = 0; i < ThumbsDown.Length; i++) {
            // The thumbs-down count is the remainder of a scale of 3.
            ThumbsDown[i].SetActive(i < (3 - rating));
        }
    }

    private int GetRating() {
        switch (Type) {
            case VizorRatingTypes.CityHall:
                return GetCityHallRating();
            case VizorRatingTypes.Mafia:
                return GetMafiaRating();
            case VizorRatingTypes.PoliceStation:
                return GetPoliceStationRating();
        }
        // A type without a case throws.
        throw new ApplicationException("Invalid rating type: " + Type);
    }

    private int GetCityHallRating() {
        return GetRating(GameManager.State.CityHall.Loyalty, GameParametersDatabase.Instance.VizorCityHallRating1,
            GameParametersDatabase.Instance.VizorCityHallRating2, GameParametersDatabase.Instance.VizorCityHallRating3);
    }

    private int GetMafiaRating() {
        return GetRating(GameManager.State.Mafia.Loyalty, GameParametersDatabase.Instance.VizorMafiaRating1,
            GameParametersDatabase.Instance.VizorMafiaRating2, GameParametersDatabase.Instance.VizorMafiaRating3);
    }

    private int GetPoliceStationRating() {

        // The station's loyalty is not shown while a new snitch can be hired.
        if (GameManager.State.Employees.Snitch.CanHireNewSnitch){
            return -1;
        }

        return GetRating(GameManager.State.Employees.TeamLoyalty, GameParametersDatabase.Instance.VizorPoliceStationRating1,
            GameParametersDatabase.Instance.VizorPoliceStationRating2, GameParametersDatabase.Instance.VizorPoliceStationRating3);
    }

    private int GetRating(int loyalty, int rating1, int rating2, int rating3) {
        // Thresholds are checked from the highest down, so they are meant to rise from rating1 to
        // rating3. Example: thresholds 10, 20 and 30 with loyalty 25 give 2, and loyalty 5 gives
        // 0.
        if (loyalty >= rating3) {
            return 3;
        }
        if (loyalty >= rating2) {
            return 2;
        }
        if (loyalty >= rating1) {
            return 1;
        }
        return 0;
    }
}
