/*
 * Makes the catalog button interactable only when the current day's issue number is above zero. A
 * notification shows when that issue is newer than the last one opened, and a click records the
 * current issue as opened.
 */
using UnityEngine;
using UnityEngine.UI;

public class CatalogButton : NoFocusButton
{
    [SerializeField] private GameObject Notification;

    private void OnEnable()
    {
        Show();
    }

    public void Hide()
    {
        Button.interactable = false;
    }

    public void Show()
    {
        int IssueNumber = VinylCatalogDatabase.Instance.GetCurrentIssue(GameManager.State.Day);
        Button.interactable = IssueNumber > 0;

        UpdateNotification();
    }

    protected override void OnClick()
    {
        // The notification is not refreshed here; it updates the next time Show runs.
        GameManager.State.Jack.LastCatalogOpened = VinylCatalogDatabase.Instance.GetCurrentIssue(GameManager.State.Day);
    }

    private void UpdateNotification()
    {
        int IssueNumber = VinylCatalogDatabase.Instance.GetCurrentIssue(GameManager.State.Day);
        // For example, current issue 3 with LastCatalogOpened 2 shows the notification.
        Notification.SetActive(IssueNumber > GameManager.State.Jack.LastCatalogOpened);
    }
}
