/*
 * Shows a message window and runs the callback from Show once on close, clearing it before the
 * call.
 */
using System;

public class ShoppingMessageWindow : BaseWindow
{
    Action callback;

    public void Show(Action callback)
    {
        this.callback = callback;
        Open();
    } 

    protected override void OnClose()
    {
        base.OnClose();

        var temp = callback;
        callback = null;

        if (temp != null)
            temp();
    }
}
