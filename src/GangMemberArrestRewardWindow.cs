/*
 * Shows the reward notice for an arrested gang member: the gang logo, the member's portrait, a
 * localized message with the member's name in bold, a sender line and the reward as money. Show
 * stores the member and the callback, opens the window, then fills the fields. OnClose runs the
 * callback once.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class GangMemberArrestRewardWindow : BaseWindowSingleton<GangMemberArrestRewardWindow>
{
    [field: NonSerialized] private GangMember member;

    [SerializeField] private Image GangLogo;
    [SerializeField] private Image MemberPortrait;
    [SerializeField] private TextMeshProUGUI Message;
    [SerializeField] private TextMeshProUGUI Sender;
    [SerializeField] private TextMeshProUGUI Money;


    private Action callback;

    public void Show(GangMember member, Action callback)
    {
        this.callback = callback;
        // The member must be stored before Initialize, which reads it.
        this.member = member;

        Open();

        Initialize();
    }

    protected override void OnClose()
    {
        Action call = callback;

        // Cleared before the call, so a later close does not repeat it; a null callback is
        // skipped.
        callback = null;

        if(call != null)
        {
            call();
        }
    }

    private void Initialize()
    {
        GangLogo.sprite = member.Gang.Logo;
        MemberPortrait.sprite = member.Portrait;

        Message.text = string.Format(TextDatabase.GetLocalizedText("GangMemberArrestRewardMessage"),
            $"<b>{member.Name}</b>");

        // The sender line reuses the SalarySender localized text.
        Sender.text = TextDatabase.GetLocalizedText("SalarySender");
        Money.text = TextFormatter.Money(member.ArrestReward);
    }
}
