using System;
using TMPro;
using UnityEngine;

/// <summary>
/// A tutorial page with a title, a text and one button that closes it. The texts come from the
/// prefab or from Show; the callback runs once the window has finished closing.
/// </summary>
public class GenericTutorialWindow : BaseWindow
{
    [SerializeField]
    protected TextMeshProUGUI Title;

    [SerializeField]
    protected TextMeshProUGUI Text;

    [SerializeField]
    protected TextMeshProUGUI ButtonText;

    /// <summary>
    /// onClosed may be null.
    /// </summary>
    public void Show(Action onClosed)
    {
        OpenWithCallback(onClosed);
    }

    public void Show(string title, string text, string button, Action onClosed)
    {
        Title.text = title;
        Text.text = text;
        ButtonText.text = button;
        Show(onClosed);
    }
}
