/*
 * Shows debug details for whichever dispatch window is fully open on the "Map" scene: a
 * false-alarm marker and the assignment's scores joined with commas. The crime window is checked
 * before the investigation window, so if both are completely open the crime one is shown. On any
 * other scene, or when neither window is completely open, the root is hidden. The check runs every
 * frame.
 */
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

public class DebugMissionInfo : MonoBehaviour
{
    [SerializeField] private GameObject Root;
    [SerializeField] private TextMeshProUGUI NeededJPText;
    [SerializeField] private GameObject FalseAlarm;

    private void Update()
    {
        if (SceneManager.GetActiveScene().name == "Map")
        {
            if (DispatchWindowSingletone<CrimeDispatchWindow>.Instance != null &&
                DispatchWindowSingletone<CrimeDispatchWindow>.Instance.CompletelyOpen)
            {
                Root.SetActive(true);
                // The cast to Crime picks the Crime overload of UpdateInfo at compile time.
                UpdateInfo(DispatchWindowSingletone<CrimeDispatchWindow>.Instance.Assignment as Crime);
            }
            else if (DispatchWindowSingletone<InvestigationDispatchWindow>.Instance != null &&
                     DispatchWindowSingletone<InvestigationDispatchWindow>.Instance.CompletelyOpen)
            {
                Root.SetActive(true);
                UpdateInfo(DispatchWindowSingletone<InvestigationDispatchWindow>.Instance.Assignment as Investigation);
            }
            else
            {
                Root.SetActive(false);
            }
        }
        else
        {
            Root.SetActive(false);
        }
    }

    private void UpdateInfo(Crime crime)
    {
        FalseAlarm.SetActive(crime.IsFalseAlarm);

        var crimeData = crime.GetData();

        var scoreStr = string.Empty;

        for (var index = 0; index < crimeData.Scores.Length; index++)
        {
            // A separator follows every element except the last, so scores {3, 5, 8} become "3, 5,
            // 8"; an empty array leaves the text empty.
            scoreStr += crimeData.Scores[index] + (index < crimeData.Scores.Length - 1 ? ", " : string.Empty);
        }

        NeededJPText.text = scoreStr;
    }

    private void UpdateInfo(Investigation investigation)
    {
        // Investigations have no false-alarm flag here, so the marker is always hidden for them.
        FalseAlarm.SetActive(false);

        var crimeData = investigation.GetData();

        var scoreStr = string.Empty;

        for (var index = 0; index < crimeData.Scores.Length; index++)
        {
            scoreStr += crimeData.Scores[index] + (index < crimeData.Scores.Length - 1 ? ", " : string.Empty);
        }

        NeededJPText.text = scoreStr;
    }
}
