/*
 * Panel for loot found at a crime. Show writes a localized message naming the loot, opens the
 * message accordion section with a tween, and offers two choices: bring the loot to the station or
 * give it to the mafia for sale. Either choice then runs the stored callback. Hide switches back
 * to the resources section instantly, hides and disables both choice buttons, and re-enables
 * close. Each time the object is enabled, Hide runs on the next Update, and it runs again on
 * disable.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

public class CrimeLootUI : MonoBehaviour
{
    [SerializeField]
    TextMeshProUGUI LootMessage;
    [SerializeField]
    Button CloseButton;
    [SerializeField]
    UIGroupNavigation ButtonsGroup;
    [SerializeField]
    Button GiveToMafiaButton;
    [SerializeField]
    Button BringToStationButton;
    [SerializeField]
    Accordion Accordion;
    [SerializeField]
    AccordionElement ResourcesAccordion;
    [SerializeField]
    AccordionElement LootMessageAccordion;
    [SerializeField]
    Animator TitleAnimator;

    Loot loot;
    Action callback;
    int LootTitleAnimParam = Animator.StringToHash("IsShowingLoot");
    /// <summary>
    /// The flag starts true so the first Update after enabling resets the panel.
    /// </summary>
    bool shouldHide = true;

    public void Show(Loot loot, Action callback)
    {
        this.loot = loot;
        this.callback = callback;

        // The localized text is a format string whose {0} receives the loot name in bold.
        LootMessage.text = string.Format(TextDatabase.GetLocalizedText("LootFoundMessage"), "<b>" + loot.Name + "</b>");

        Accordion.transition = Accordion.Transition.Tween;
        ResourcesAccordion.isOn = false;
        LootMessageAccordion.isOn = true;

        GiveToMafiaButton.gameObject.SetActive(true);
        BringToStationButton.gameObject.SetActive(true);

        // Close stays disabled until a choice hides the choice buttons again.
        CloseButton.interactable = false;
        // Giving loot to the mafia is offered only while no official investigation is running and
        // the mafia has not been eliminated.
        GiveToMafiaButton.interactable = !GameManager.State.OfficialInvestigation && !GameManager.State.Mafia.IsEliminated;
        BringToStationButton.interactable = true;

        TitleAnimator.SetBool(LootTitleAnimParam, true);
        ButtonsGroup.Activate();
    }

    public void BringToStation()
    {
        // The callback is called without a null check, so Show must have stored a non-null one.
        callback();
    }

    public void GiveToMafiaForSale()
    {
        // The loot goes to the mafia state before the callback runs.
        GameManager.State.Mafia.GiveLootToSell(loot);
        callback();
    }

    void OnEnable()
    {
        shouldHide = true;
    }

    void OnDisable()
    {
        Hide();
    }

    void Update()
    {
        if (shouldHide)
        {
            Hide();
            shouldHide = false;
        }
    }

    void Hide()
    {
        Accordion.transition = Accordion.Transition.Instant;
        ResourcesAccordion.isOn = true;
        LootMessageAccordion.isOn = false;

        CloseButton.interactable = true;
        GiveToMafiaButton.interactable = false;
        BringToStationButton.interactable = false;

        GiveToMafiaButton.gameObject.SetActive(false);
        BringToStationButton.gameObject.SetActive(false);
    }
}
