/*
 * Shows one or two cops with a message, then runs the supplied callback when the window closes.
 * Each portrait background is tinted with the color of that cop's known political view.
 */
using System;
using TMPro;
using UnityEngine.UI;

public class SmartAssCopsWindow : BaseWindow
{
    [UnityEngine.SerializeField]
    private Image Portrait1;

    [UnityEngine.SerializeField]
    private Image PortraitBackground1;

    [UnityEngine.SerializeField]
    private Image Portrait2;

    [UnityEngine.SerializeField]
    private Image PortraitBackground2;

    [UnityEngine.SerializeField]
    private TextMeshProUGUI Names;

    [UnityEngine.SerializeField]
    private TextMeshProUGUI Message;

    private Action callback;

    public void Show(Employee cop1, Employee cop2, Action callback)
    {
        this.callback = callback;
        Portrait1.sprite = cop1.Portrait;
        PortraitBackground1.color = cop1.GetKnownPoliticalView(false).GetColor();
        Names.text = cop1.Surname;

        // Without a second cop, the second portrait is hidden and the single-cop message is used.
        // Otherwise the surnames are joined with a comma.
        if(cop2 == null)
        {
            PortraitBackground2.gameObject.SetActive(false);
            Message.text = TextDatabase.GetLocalizedText("SmartAssMessage1");
        }
        else
        {
            PortraitBackground2.gameObject.SetActive(true);
            Portrait2.sprite = cop2.Portrait;
            PortraitBackground2.color = cop2.GetKnownPoliticalView(false).GetColor();
            Names.text += ", " + cop2.Surname;
            Message.text = TextDatabase.GetLocalizedText("SmartAssMessage2");
        }

        Open();
    }

    protected override void OnClose()
    {
        base.OnClose();
        // The callback runs after the base close logic and is then dropped, so it fires once per
        // Show.
        callback();
        callback = null;
    }
}
