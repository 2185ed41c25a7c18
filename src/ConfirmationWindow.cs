/*
 * Yes/no dialog in which Show stores the callback and message. OnYes closes with accepted set to
 * true, and any other close reports false once the close animation ends.
 */
using TMPro;
using UnityEngine;

public class ConfirmationWindow : BaseWindowSingleton<ConfirmationWindow>
{
    [SerializeField]
    private TextMeshProUGUI Message;

    private System.Action<bool> callback;
    private bool accepted;

    public void Show(string message, System.Action<bool> callback)
    {
        this.callback = callback;
        Message.text = message;
        accepted = false;
        Open();
    }

    public void OnYes()
    {
        accepted = true;
        Close();
    }

    protected override void OnClose()
    {
        if (callback != null)
        {
            var temp = callback;
            // The field is cleared before the call, so the callback can show a new question.
            callback = null;
            temp(accepted);
        }
    }
}
