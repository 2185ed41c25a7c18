/*
 * Message window with a portrait. Show stores a callback, opens the window, fills the texts and
 * loads the portrait sprite from Resources, and Close runs the callback.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class GenericMessageWithPortraitWindow : BaseWindowSingleton<GenericMessageWithPortraitWindow>
{
    [SerializeField]
    private Image Portrait;

    [SerializeField]
    private TextMeshProUGUI Title;

    [SerializeField]
    private TextMeshProUGUI Name;

    [SerializeField]
    private TextMeshProUGUI Message;

    [SerializeField]
    private TextMeshProUGUI ButtonText;

    private System.Action callback;

    public void Show(string title, string name, string message, string buttonText, string portraitPath, System.Action callback)
    {
        this.callback = callback;
        Open();

        Title.text = title;
        Name.text = name;
        Message.text = message;
        ButtonText.text = buttonText;

        Portrait.sprite = Resources.Load<Sprite>(portraitPath);
    }

    public override void Close()
    {
        // Unlike the base close callback, this one runs right after closing starts rather than
        // after the animation ends, and it also runs when the window was already inactive.
        base.Close();

        var pending = callback;
        callback = null;

        if (pending != null)
        {
            pending();
        }
    }
}
