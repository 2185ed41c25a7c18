/*
 * Base for a purchasable service card in a list: subclasses supply the availability, title,
 * description and price, which are written into the UI on each enable. Clicking a card with a
 * positive price takes exclusive input focus, shows a confirmation panel and disables the other
 * interactable sibling cards, while a free card goes straight to OnYes. OnYes hides the
 * confirmation, runs the subclass's OnYesClicked and moves selection to the next sibling. OnNo and
 * OnOK call GoBack, which hides both panels, restores the disabled cards and hands navigation back
 * to the enclosing group. While showingMessages is set, further clicks are ignored.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using TMPro;

public abstract class ServiceCardBase : ListUIItem
{
    [SerializeField] Button Button;
    [SerializeField] TextMeshProUGUI TitleText;
    [SerializeField] TextMeshProUGUI DescriptionText;
    [SerializeField] TextMeshProUGUI PriceText;

    [SerializeField] Animator ConfirmationPanel;
    [SerializeField] TextMeshProUGUI ConfirmationText;
    [SerializeField] Animator MessagePanel;
    [SerializeField] TextMeshProUGUI MessageText;

    protected abstract bool IsAvailable { get; }

    protected abstract string Title { get; }

    protected abstract string Description { get; }

    protected abstract int Price { get; }

    /// <summary>
    /// These are the cards this card disabled, so that only they are restored later, each to its
    /// own IsAvailable.
    /// </summary>
    private List<ServiceCardBase> deactivatedItems = new List<ServiceCardBase>(3);
    /// <summary>
    /// Both panel animators are driven through this one "IsVisible" bool parameter.
    /// </summary>
    private static int IsVisibleHash = Animator.StringToHash("IsVisible");
    private bool showingMessages = false;

    protected override void OnClick()
    {
        if (showingMessages)
            return;
        if (Price > 0)
        {
            InputManager.GetExclusiveFocus(gameObject);
            showingMessages = true;
            ConfirmationPanel.gameObject.SetActive(true);
            ConfirmationPanel.SetBool(IsVisibleHash, true);
            ConfirmationText.text = string.Format(TextDatabase.GetLocalizedText("BuyConfirmationMessage"), TextFormatter.Money(Price));
            ConfirmationPanel.GetComponent<UIGroupNavigation>().Activate(true);
            DeactivateOtherItems();
        }
        else
        {
            OnYes();
        }
    }

    public void OnYes()
    {
        if (ConfirmationPanel.gameObject.activeInHierarchy)
        {
            ConfirmationPanel.SetBool(IsVisibleHash, false);
            // Focus is released only when the confirmation panel is up, because the free path
            // never took it.
            InputManager.ReleaseExclusiveFocus();
        }
        OnYesClicked();
        LayoutUtils.SelectNextObjectInSiblings(transform);
    }

    public void OnNo()
    {
        GoBack();
    }

    public void OnOK()
    {
        GoBack();
    }

    protected virtual void OnYesClicked() { }

    /// <summary>
    /// Unlike OnClick, this does not set showingMessages or disable the other cards; OnOK and
    /// GoBack undo it.
    /// </summary>
    protected void ShowMessage(string message)
    {
        InputManager.GetExclusiveFocus(gameObject);
        MessageText.text = message;
        MessagePanel.gameObject.SetActive(true);
        MessagePanel.SetBool(IsVisibleHash, true);
    }

    protected void GoBack()
    {
        if (ConfirmationPanel.gameObject.activeInHierarchy)
        {
            ConfirmationPanel.SetBool(IsVisibleHash, false);
        }
        if (MessagePanel.gameObject.activeInHierarchy)
        {
            MessagePanel.SetBool(IsVisibleHash, false);
        }
        showingMessages = false;
        ReactivateOtherItems();
        Button.interactable = IsAvailable;
        // The check stops this card from dropping exclusive focus that another object holds.
        if (InputManager.ExclusiveFocusHolder == this.gameObject)
            InputManager.ReleaseExclusiveFocus();
        // This needs a UIGroupNavigation on an ancestor.
        GetComponentInParent<UIGroupNavigation>().ForceActivate();
    }

    private void Reset()
    {
        Button = GetComponent<Button>();
    }

    private void OnEnable()
    {
        Initailize();
    }

    private void OnDisable()
    {
        showingMessages = false;
        // The panels are switched off at once here, with no hide animation.
        ConfirmationPanel.gameObject.SetActive(false);
        MessagePanel.gameObject.SetActive(false);
        if (InputManager.ExclusiveFocusHolder == this.gameObject)
            InputManager.ReleaseExclusiveFocus();
    }

    private void Initailize()
    {
        Button.interactable = IsAvailable;
        TitleText.text = Title;
        DescriptionText.text = Description;
        // Free services, meaning a Price of 0 or less, hide the whole price label container.
        PriceText.transform.parent.gameObject.SetActive(Price > 0);
        if (Price > 0)
            PriceText.text = TextFormatter.Money(Price);
    }

    private void DeactivateOtherItems()
    {
        deactivatedItems.Clear();
        foreach (ServiceCardBase srv in transform.parent.GetComponentsInChildren<ServiceCardBase>())
        {
            // Only cards that are active, not this one, and currently interactable are disabled
            // and recorded.
            if (srv.gameObject.activeInHierarchy && srv != this && srv.Button.interactable)
            {
                srv.Button.interactable = false;
                deactivatedItems.Add(srv);
            }
        }
    }

    private void ReactivateOtherItems()
    {
        foreach (ServiceCardBase srv in deactivatedItems)
        {
            srv.Button.interactable = srv.IsAvailable;
        }
        deactivatedItems.Clear();
    }
}
