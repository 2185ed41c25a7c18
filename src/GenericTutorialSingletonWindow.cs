using System;
using TMPro;
using UnityEngine;

/// <summary>
/// The shared tutorial page for screens that have none of their own; see GenericTutorialWindow.
/// </summary>
public class GenericTutorialSingletonWindow : BaseWindowSingleton<GenericTutorialSingletonWindow>
{
    [SerializeField]
    private TextMeshProUGUI Title;

    [SerializeField]
    private TextMeshProUGUI Text;

    [SerializeField]
    private TextMeshProUGUI ButtonText;

    /// <summary>
    /// onClosed, which may be null, runs once the window has finished closing.
    /// </summary>
    public void Show(string title, string text, string button, Action onClosed)
    {
        Title.text = title;
        Text.text = text;
        ButtonText.text = button;
        OpenWithCallback(onClosed);
    }
}
