/*
 * Fills one side of a catalog leaf with a heading and a row of vinyl entries. Initialize chooses
 * the heading by comparing the first vinyl's IssueStart with the issue being shown. It then
 * activates one CatalogItem per vinyl and hides the slots that are left over.
 */
using TMPro;
using UnityEngine;

public class CatalogItemList : MonoBehaviour
{
    [SerializeField]
    private TextMeshProUGUI Title;
    [SerializeField]
    private TextMeshProUGUI Subtitle;

    [SerializeField]
    private CatalogItem[] Items;

    /// <summary>
    /// vinyls must hold at least one entry, because the heading is read from vinyls[0]. Entries
    /// beyond Items.Length are not shown.
    /// </summary>
    public void Initialize(int issueNumber, System.Collections.Generic.List<Vinyl> vinyls)
    {
        if (vinyls[0].IssueStart == issueNumber)
        {
            SetWhatsNew();
        }
        else if (vinyls[0].IssueStart > issueNumber)
        {
            SetComingSoon(issueNumber);
        }
        else
        {
            SetInStore();
        }

        for (int i = 0; i < Items.Length; i++)
        {
            CatalogItem item = Items[i];
            // With three slots and one vinyl, slot 0 is shown and slots 1 and 2 are hidden.
            if (i < vinyls.Count)
            {
                item.gameObject.SetActive(true);
                item.Initialize(vinyls[i]);
            }
            else
            {
                item.gameObject.SetActive(false);
            }
        }
    }

    private void SetWhatsNew()
    {
        Title.text = TextDatabase.GetLocalizedText("WhatsNew");
        Subtitle.gameObject.SetActive(true);
        Subtitle.text = TextDatabase.GetLocalizedText("WhatsNewSubtitle");
    }

    private void SetComingSoon(int issueNumber)
    {
        Title.text = TextDatabase.GetLocalizedText("ComingSoon");
        // The date shown is that of the issue after the one on screen, written as the full month
        // name and the day in the current culture.
        string date = VinylCatalogDatabase.Instance.GetIssueDate(issueNumber + 1).ToString("MMMM d");
        string dateText = string.Format(TextDatabase.GetLocalizedText("ComingSoonDateSubtitle"), date);
        string disountText = string.Format(TextDatabase.GetLocalizedText("ComingSoonDiscountSubtitle"), GameParametersDatabase.Instance.CatalogPreorderDiscount);
        Subtitle.gameObject.SetActive(true);
        Subtitle.text = dateText + "\n" + disountText;
    }

    private void SetInStore()
    {
        Title.text = TextDatabase.GetLocalizedText("InStore");
        Subtitle.gameObject.SetActive(false);
    }
}
