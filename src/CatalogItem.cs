/*
 * Shows one vinyl for sale and handles buying it through a confirmation panel. Initialize fills
 * the cover, texts and prices; before release the full price is crossed out next to the preorder
 * price. The button is interactable only for a vinyl that is not unlocked and that the player can
 * afford. While the panel is open, the other interactable items under the same CatalogPages are
 * disabled, then restored and refreshed when the panel's second callback runs or this item is
 * disabled.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class CatalogItem : ListUIItem
{
    [SerializeField] private Image Cover;
    [SerializeField] private TextMeshProUGUI Title;
    [SerializeField] private TextMeshProUGUI Artist;
    [SerializeField] private TextMeshProUGUI Description;
    [SerializeField] private TextMeshProUGUI Review;
    [SerializeField] private TextMeshProUGUI PriceCrossed;
    [SerializeField] private TextMeshProUGUI Price;
    [SerializeField] private ConfirmationMessage MessagePanel;

    private Vinyl vinyl;
    private Button button;
    private bool showingMessage;

    private List<CatalogItem> deactivatedItems = new List<CatalogItem>();

    public void Initialize(Vinyl vinyl)
    {
        this.vinyl = vinyl;
        Initialize();
    }

    private void Initialize()
    {
        // OnEnable can run before any vinyl has been assigned.
        if (vinyl == null) { return; }

        Cover.sprite = vinyl.CoverImage;
        Title.text = vinyl.Title;
        Artist.text = vinyl.Artist;
        Description.text = vinyl.Description;
        Review.text = vinyl.Review;

        if (vinyl.IsAvailableForPurchase)
        {
            PriceCrossed.gameObject.SetActive(false);
            Price.text = TextFormatter.Money(vinyl.FullPrice);
        }
        else
        {
            PriceCrossed.gameObject.SetActive(true);
            PriceCrossed.text = TextFormatter.Money(vinyl.FullPrice);
            Price.text = TextFormatter.Money(vinyl.PreorderPrice);
        }


        button = GetComponent<Button>();
        // For example, 10 money against a current price of 12 disables the button.
        button.interactable = !vinyl.IsUnlocked && !(GameManager.State.Jack.Money < vinyl.CurrentPrice);
    }

    private void OnEnable()
    {
        Initialize();
    }

    private void OnDisable()
    {
        // Without this, disabling the catalog while the panel is open would leave the other items
        // disabled.
        if(showingMessage)
        {
            showingMessage = false;
            ReactivateOtherItems();
        }
    }

    protected override void OnClick()
    {
        // Repeat clicks are ignored while this item's confirmation is open.
        if(showingMessage)
        {
            return;
        }
        showingMessage = true;

        string message = string.Format(TextDatabase.GetLocalizedText("BuyConfirmationMessage"), TextFormatter.Money(vinyl.CurrentPrice));

        string additionalMessage = null;

        if(!vinyl.IsAvailableForPurchase)
        {
            additionalMessage = string.Format(TextDatabase.GetLocalizedText("PreorderBuyMessage"), vinyl.AvailableDate.ToString("MMMM d"));
        }

        MessagePanel.Show(
        message,
        additionalMessage,
        () =>
        {
            GameManager.State.Jack.BuyVinyl(vinyl);
            // A preorder is bought without being added to the music room; only vinyls already
            // available are added here.
            if(vinyl.IsAvailableForPurchase)
            {
                MusicRoom.Instance.AddNewVinyl(vinyl);
            }
        },
        () =>
        {
            // This undoes the locking, recomputes this item's state after any change in money or
            // vinyl status, and returns focus to the enclosing navigation group.
            showingMessage = false;
            ReactivateOtherItems();
            Initialize();
            GetComponentInParent<UIGroupNavigation>().ForceActivate();
        });

        DeactivateOtherItems();
    }

    private void DeactivateOtherItems()
    {
        // Clearing first means only the items disabled by this click are restored later.
        deactivatedItems.Clear();

        var parent = GetComponentInParent<CatalogPages>().transform;
        var catalogItems = parent.GetComponentsInChildren<CatalogItem>();

        foreach(var item in catalogItems)
        {
            // Hidden items, items already non-interactable and this item are skipped, so the
            // restore pass re-enables only what this click disabled.
            if(item.gameObject.activeInHierarchy && item != this && item.GetComponent<Selectable>().interactable)
            {
                item.button.interactable = false;
                deactivatedItems.Add(item);
            }
        }
    }

    private void ReactivateOtherItems()
    {
        foreach(var item in deactivatedItems)
        {
            item.button.interactable = true;
            // Re-running Initialize recomputes interactability, so an item that is now
            // unaffordable goes back to disabled.
            item.Initialize();
        }
        deactivatedItems.Clear();
    }
}
