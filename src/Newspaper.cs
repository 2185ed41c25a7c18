/*
 * Fills in one newspaper with the day, date and title, then shows one random column variant and,
 * half the time, a randomly placed and rotated stain.
 */
using System.Globalization;
using UnityEngine;

public class Newspaper : MonoBehaviour
{
    [SerializeField]
    private TMPro.TextMeshProUGUI Day;
    [SerializeField]
    private TMPro.TextMeshProUGUI Date;
    [SerializeField]
    private TMPro.TextMeshProUGUI Title;
    [SerializeField]
    private UnityEngine.UI.Image Stain;
    [SerializeField]
    private GameObject[] ColumnVariations;

    public void Initialize(string title)
    {
        this.Day.text = GameManager.State.Day.ToString();
        this.Date.text = GameManager.State.Date.ToString("dddd, MMMM d", CultureInfo.CurrentCulture);
        this.Title.text = title;
        // The integer Random.Range excludes its maximum, so the index runs from 0 to Length - 1
        // and exactly one column stays active.
        int shownColumn = Random.Range(0, this.ColumnVariations.Length);
        for (int j = 0; j < this.ColumnVariations.Length; j++)
        {
            this.ColumnVariations[j].SetActive(j == shownColumn);
        }
        // 0 to 99 below 50 gives 50 of 100 outcomes.
        bool hasStain = Random.Range(0, 100) < 50;
        this.Stain.gameObject.SetActive(hasStain);
        if (hasStain)
        {
            // Integer ranges: x runs from -330 to 329, y from -220 to 219, and the rotation from 0
            // to 359 degrees.
            this.Stain.rectTransform.anchoredPosition = new Vector2(Random.Range(-330, 330), Random.Range(-220, 220));
            this.Stain.rectTransform.transform.localEulerAngles = new Vector3(0f, 0f, Random.Range(0, 360));
        }
    }
}
