/*
 * Each booklet leaf has a front and a back side, and each side holds three alternative views:
 * cover, ad page and item list. Every Initialize method first hides all three views on the
 * requested side through HidSide. It then activates and initializes only the requested view. This
 * keeps one view visible per side and leaves the other side untouched.
 */
using UnityEngine;

public class CatalogPage : BookletPage
{
    [SerializeField]
    private CatalogCover FrontCover;
    [SerializeField]
    private CatalogAdPage FrontAdPage;
    [SerializeField]
    private CatalogItemList FrontItemList;

    [SerializeField]
    private CatalogCover BackCover;
    [SerializeField]
    private CatalogAdPage BackAdPage;
    [SerializeField]
    private CatalogItemList BackItemList;

    public void InitializeCover(bool front, int issueNumber)
    {
        HidSide(front);
        CatalogCover cover = front ? FrontCover : BackCover;
        cover.gameObject.SetActive(true);
        cover.Initialize(issueNumber);
    }

    /// <summary>
    /// sideBySide is passed straight to the ad page; CatalogPages sets it on both halves of a
    /// two-side ad.
    /// </summary>
    public void InitializeAdPage(bool front, int issueNumber, int pageNumber, bool sideBySide = false)
    {
        HidSide(front);
        CatalogAdPage page = front ? FrontAdPage : BackAdPage;
        page.gameObject.SetActive(true);
        page.Initialize(issueNumber, pageNumber, sideBySide);
    }

    public void InitializeItemsList(bool front, int issueNumber, System.Collections.Generic.List<Vinyl> vinyls)
    {
        HidSide(front);
        CatalogItemList itemList = front ? FrontItemList : BackItemList;
        itemList.gameObject.SetActive(true);
        itemList.Initialize(issueNumber, vinyls);
    }

    private void HidSide(bool front)
    {
        if (front)
        {
            FrontCover.gameObject.SetActive(false);
            FrontAdPage.gameObject.SetActive(false);
            FrontItemList.gameObject.SetActive(false);
        }
        else
        {
            BackCover.gameObject.SetActive(false);
            BackAdPage.gameObject.SetActive(false);
            BackItemList.gameObject.SetActive(false);
        }
    }
}
