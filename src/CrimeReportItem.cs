/*
 * One line of a crime report. Initialize sets its text and colors it by outcome. Show triggers the
 * show animation and also vibrates the controller for bad lines.
 */
using TMPro;
using UnityEngine;

public class CrimeReportItem : MonoBehaviour 
{
    [SerializeField]
    TextMeshProUGUI TextMesh;
    [SerializeField]
    Color BadTextColor = Color.red;
    [SerializeField]
    Color GoodTextColor = Color.green;

    bool isGood;

    public void Initialize(string text, bool isGood)
    {
        TextMesh.text = text;
        this.isGood = isGood;

        TextMesh.color = isGood ? GoodTextColor : BadTextColor;
    }

    public void Show()
    {
        GetComponent<Animator>().SetBool("Show", true);

        if (!isGood)
        {
            InputManager.Vibrate(0.0f, 1.0f, 0.5f);
        }
    }
}
