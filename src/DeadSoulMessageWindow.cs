/*
 * Window that asks whether to declare an employee dead or delay the paperwork. Each callback is
 * cleared before it is invoked, so it fires at most once per Show.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class DeadSoulMessageWindow : BaseWindowSingleton<DeadSoulMessageWindow>
{
    private Action<bool> choiceCallback;
    private Action closeCallback;

    [SerializeField]
    private EmployeeCard EmployeeCard;
    [SerializeField]
    private Button DeclareDeadButton;
    [SerializeField]
    private Button DelayButton;
    [SerializeField]
    private GameObject DeadSoulIcon;

    public void Show(Employee employee, Action<bool> choiceCallback, Action closeCallback)
    {
        // Cancels a Close still pending from an earlier DelayPaperwork, so the reopened window is
        // not shut 1.5 seconds later.
        CancelInvoke("Close");
        this.choiceCallback = choiceCallback;
        this.closeCallback = closeCallback;
        DeadSoulIcon.SetActive(false);
        Open();
        DeclareDeadButton.interactable = true;
        DelayButton.interactable = true;
        EmployeeCard.Initialize(employee);
    }

    public void DeclareDead()
    {
        DeclareDeadButton.interactable = false;
        DelayButton.interactable = false;
        EmployeeCard.DeclareDead();
        RaiseChoiceCallback(true);
        Close();
    }

    public void DelayPaperwork()
    {
        DeclareDeadButton.interactable = false;
        DelayButton.interactable = false;
        EmployeeCard.GetComponent<EmployeeCardReport>().PlayDeadSoulAnimation();
        // The close is delayed so the dead-soul animation can play, while the choice is reported
        // at once.
        Invoke("Close", 1.5f);
        RaiseChoiceCallback(false);
    }

    protected override void OnClose()
    {
        // Copied and cleared before the call, so a Close reached again from inside the callback
        // cannot run it twice.
        var callback = closeCallback;
        if (callback != null)
        {
            closeCallback = null;
            callback();
        }
    }

    private void RaiseChoiceCallback(bool result)
    {
        var callback = choiceCallback;
        if (callback != null)
        {
            choiceCallback = null;
            callback(result);
        }
    }
}
