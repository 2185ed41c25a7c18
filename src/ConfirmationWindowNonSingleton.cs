/*
 * A yes/no dialog. Show stores the callback, resets the answer and opens the window, and OnYes
 * marks acceptance and closes it. Any close reports the answer once.
 */
using System;
using TMPro;
using UnityEngine;

public class ConfirmationWindowNonSingleton: BaseWindow
{
    [SerializeField]
    private TextMeshProUGUI Message;

    private Action<bool> callback;
    private bool accepted;

    public void Show(string message, Action<bool> callback)
    {
        this.callback = callback;

        this.Message.text = message;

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
            // The field is cleared before the call, so a repeated close reports nothing, and a
            // Show made from inside the callback keeps its new callback.
            var c = callback;
            callback = null;
            c(accepted);
        }
    }
}
