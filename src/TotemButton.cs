/*
 * Shop button for one totem type of a special event. Initialize fills in its text, icon and price
 * and enables the button only when the totem is affordable. A click opens a confirmation panel,
 * disables the other buttons and takes exclusive input focus. OnYes and OnNo both undo this
 * through GoBack, and OnYes then buys the totem and tells the shop.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System.Collections.Generic;

public class TotemButton : ListUIItem
{
    [SerializeField]
    private Image Icon;

    [Space(20)]
    [SerializeField]
    private TextMeshProUGUI Title;
    [SerializeField]
    private TextMeshProUGUI Description;
    [SerializeField]
    private TextMeshProUGUI Price;
    [SerializeField]
    private TotemTypes TotemType;

    [SerializeField]
    private Animator ConfirmationPanel;
    [SerializeField]
    private TextMeshProUGUI ConfirmationText;


    /// <summary>
    /// Set by Initialize and reused for the confirmation text and the purchase, so Initialize must
    /// run before any click.
    /// </summary>
    private int price;
    private Button button;

    /// <summary>
    /// Holds only the siblings this button switched off, so GoBack does not re-enable ones that
    /// were already disabled.
    /// </summary>
    private List<Button> deactivatedItems = new List<Button>(); 

    private static int IsVisibleHash = Animator.StringToHash("IsVisible");

    public void Initialize(SpecialEvent e)
    {
        button = GetComponent<Button>();

        switch (TotemType)
        {
            case TotemTypes.BlameOfficer:

                Title.text = string.Format(TextDatabase.GetLocalizedText("SpecialEventTotemTitle"), e.OfficerToBlame.FullName);
                Description.text = e.BlameOfficerDescription;
                Icon.sprite = e.BlameOfficerIcon.GetSprite();
                price = e.BlameOfficerPrice;
                button.interactable = GameManager.State.Jack.Money >= price;

                break;

            case TotemTypes.BlameMafia:

                
                // For the event matching LGBTEventId, the title uses the localized Church text
                // instead of the boss name.
                if (e.Id == GameParametersDatabase.Instance.LGBTEventId)
                {
                    Title.text = string.Format(TextDatabase.GetLocalizedText("SpecialEventTotemTitle"), TextDatabase.GetLocalizedText("Church"));
                }
                else
                {
                    Title.text = string.Format(TextDatabase.GetLocalizedText("SpecialEventTotemTitle"), GameManager.State.Mafia.BossName);
                }
               


                Description.text = e.BlameMafiaDescription;
                Icon.sprite = e.BlameMafiaIcon.GetSprite();
                price = e.BlameMafiaPrice;
                // The mafia totem is also unavailable once the mafia is eliminated, whatever the
                // money.
                button.interactable = GameManager.State.Jack.Money >= price && !GameManager.State.Mafia.IsEliminated;

                break;

            default:
                throw new System.ApplicationException("Invalid totem: " + TotemType);
        }

        Price.text = TextFormatter.Money(price);
    }

    protected override void OnClick()
    {
        // Deactvate items
        deactivatedItems.Clear();

        for (int siblingIndex = 0; siblingIndex < transform.parent.childCount; ++siblingIndex)
        {
            var sibling = transform.parent.GetChild(siblingIndex).GetComponent<Button>();
            // Skips this button, children without a Button, and buttons already disabled.
            if (sibling != null && sibling.gameObject != gameObject && sibling.interactable)
            {
                sibling.interactable = false;
                deactivatedItems.Add(sibling);
            }
        }

        InputManager.GetExclusiveFocus(gameObject);

        ConfirmationPanel.GetComponent<UIGroupNavigation>().ForceActivate();
        ConfirmationPanel.gameObject.SetActive(true);
        ConfirmationPanel.SetBool(IsVisibleHash, true);
        ConfirmationText.text = string.Format(TextDatabase.GetLocalizedText("SpecialEventTotemConfirmMessage"), TextFormatter.Money(price));
    }

    public void OnYes()
    {
        // GoBack must run before the shop is told. It re-enables siblings, and OnTotemBought then
        // disables every button.
        GoBack();
        GameManager.State.SpecialEvents.BuyTotem(TotemType, price);
        BaseWindowSingleton<TotemShopWindow>.Instance.OnTotemBought();
    }

    public void OnNo()
    {
        GoBack();
    }

    private void GoBack()
    {
        ConfirmationPanel.SetBool(IsVisibleHash, false);

        foreach (var item in deactivatedItems)
            item.interactable = true;

        deactivatedItems.Clear();

        InputManager.ReleaseExclusiveFocus();
        ConfirmationPanel.GetComponent<UIGroupNavigation>().Deactivate();
        // Returns navigation to the parent group holding the buttons.
        GetComponentInParent<UIGroupNavigation>().Activate(false);
    }
}
