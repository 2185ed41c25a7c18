/*
 * Shows a notice that a gang member has been caught, with the gang logo, the member's portrait and
 * a localized message, and lets the player accept or refuse. The accepted flag is set before
 * Close, and OnClose uses it to choose the path. On accept, an investigation of the gang starts,
 * OnClose opens the gang screen, and the finish callback waits until that screen closes. On
 * refuse, OnClose runs the finish callback right away.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class FirstGangMemberCaughtWindow : BaseWindowSingleton<FirstGangMemberCaughtWindow>
{
    [field: NonSerialized] private Gang gang;
    
    [SerializeField] private Image GangLogo;
    [SerializeField] private Image GangMemberPortrait;
    [SerializeField] private TextMeshProUGUI Message;

    private bool accepted;
    private Action finishCallback;
    
    public void Show(Gang gang, Action finishCallback)
    {
        Open();

        this.finishCallback = finishCallback;

        accepted = false;

        this.gang = gang;

        GangLogo.sprite = gang.Logo;

        // The last entry in Members is taken as the member who was just caught; an empty list
        // would throw here.
        var member = gang.Members[gang.Members.Count - 1];
        GangMemberPortrait.sprite = member.Portrait;

        Message.text = string.Format(TextDatabase.GetLocalizedText("GangMemberFirstArrestMessage"), $"<b>{member.Name}</b>", $"<b>{gang.Name}</b>");
    }

    public void Accept()
    {
        accepted = true;

        GameManager.State.Gangs.StartInvestigation(gang);

        Close();

        // The callback is moved into a local and the field is cleared, so OnClose and this handler
        // cannot both run it.
        var call = finishCallback;
        finishCallback = null;

        BaseWindowSingleton<GangScreen>.Instance.OnCloseEvent += () =>
        {
            if (call != null)
            {
                call();
                // Nulling the captured local keeps later gang screen close events from running the
                // callback again.
                call = null;
            }
        };
    }

    public void Refuse()
    {
        accepted = false;

        Close();
    }

    protected override void OnClose()
    {
        base.OnClose();

        if (accepted)
        {
            BaseWindowSingleton<GangScreen>.Instance.Show(gang);
        }
        else
        {
            // On refusal, control goes back to the caller at once, because no gang screen is
            // opened.
            var call = finishCallback;
            finishCallback = null;
            call();
        }

        gang = null;
    }
}
