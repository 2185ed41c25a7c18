/*
 * A list card that summarises one gang: its logo, its name, its leader and its member and informer
 * counts. Clicking the card opens the gang screen for that gang.
 */
using System;
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class GangCard : ListUIItem
{
    [SerializeField] private Image Logo;
    [SerializeField] private TextMeshProUGUI Name;
    [SerializeField] private TextMeshProUGUI Leader;
    [SerializeField] private TextMeshProUGUI Members;
    [SerializeField] private TextMeshProUGUI Informers;

    [field: NonSerialized] private Gang gang;

    public void Initialize(Gang gang)
    {
        this.gang = gang;

        Logo.sprite = gang.Logo;

        Name.text = gang.Name;
        // The first entry in Members is shown as the leader, so the gang needs at least one
        // member.
        Leader.text = gang.Members[0].Name;
        Members.text = gang.NumAllMembers.ToString();
        Informers.text = gang.NumInformers.ToString();
    }

    protected override void OnClick()
    {
        BaseWindowSingleton<GangScreen>.Instance.Show(gang);
    }
}
