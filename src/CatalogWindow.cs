/*
 * Singleton window that lays out the current catalog issue when it opens and reports its opening
 * and closing to MusicRoom, which blurs the room and locks its buttons. Pages are rebuilt only
 * when the day's issue changes. The order is front cover, ad, new, in-store and coming-soon
 * vinyls, a filler ad, then the back cover.
 */
using System.Collections.Generic;
using UnityEngine;

public class CatalogWindow : BaseWindow
{
    public static CatalogWindow Instance { get; private set; }

    public CatalogPages Pages;

    private int issueNumber;

    public override void Open()
    {
        base.Open();
        InitializePages();
        MusicRoom.Instance.OnWindowOpened();
    }

    protected override void OnClose()
    {
        base.OnClose();
        MusicRoom.Instance.OnWindowClosed();

        // Resets the horizontal offset of the pages so the next opening starts from x = 0.
        Vector3 localPosition = Pages.transform.localPosition;
        localPosition.x = 0;
        Pages.transform.localPosition = localPosition;
    }

    private void InitializePages()
    {
        issueNumber = VinylCatalogDatabase.Instance.GetCurrentIssue(GameManager.State.Day);

        // Issue 0 means there is no catalog for this day; an unchanged issue keeps the pages
        // already built.
        if (issueNumber == 0 || issueNumber == Pages.IssueNumber)
        {
            return;
        }

        Pages.InitializeNewIssue(issueNumber);

        Pages.AddCoverPage();
        Pages.AddAdPage();

        List<VinylData> newVinylDatas = VinylDatabase.Instance.GetNewVinyls(issueNumber);
        AddShopItems(newVinylDatas);

        List<VinylData> inStoreVinyls = VinylDatabase.Instance.GetInStoreVinyls(issueNumber);
        AddShopItems(inStoreVinyls);

        List<VinylData> comingSoonVinyls = VinylDatabase.Instance.GetComingSoonVinyls(issueNumber);
        AddShopItems(comingSoonVinyls);

        // An odd side count gets the two-side ad and an even count gets a single ad before the
        // back cover.
        if (Pages.NumPageSides % 2 != 0)
        {
            Pages.AddSideBySideAdPage();
        }
        else
        {
            Pages.AddAdPage();
        }

        Pages.AddCoverPage();
    }

    private void AddShopItems(List<VinylData> vinyls)
    {
        // Consumes the list three at a time, so seven vinyls become item pages of 3, 3 and 1, and
        // the list ends empty.
        while (vinyls.Count > 0)
        {
            List<Vinyl> itemList = new List<Vinyl>();
            GetFristThree(vinyls, itemList);
            Pages.AddItemListPage(itemList);
        }
    }

    private static void GetFristThree(List<VinylData> dataList, List<Vinyl> vinyls)
    {
        for (int i = 0; i < 3 && dataList.Count > 0; i++)
        {
            VinylData data = dataList[0];
            dataList.RemoveAt(0);
            Vinyl vinyl = new Vinyl(data);
            vinyls.Add(vinyl);
        }
    }

    protected override void Awake()
    {
        Instance = this;
        base.Awake();
    }
}
