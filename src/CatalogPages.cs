/*
 * Builds the sides of one catalog issue on top of Booklet. InitializeNewIssue stores the issue
 * number that later Add calls pass on, then clears the booklet. Each Add method takes the next
 * side from ReadyNewPage and hands its front or back flag to a CatalogPage.
 */
using System.Collections.Generic;
using UnityEngine;

public class CatalogPages : Booklet
{
    public int IssueNumber { get; private set; }

    public void InitializeNewIssue(int issueNumber)
    {
        IssueNumber = issueNumber;
        ClearPages();
    }

    public void AddCoverPage()
    {
        bool isFront;
        var page = ReadyNewPage(out isFront) as CatalogPage;
        page.InitializeCover(isFront, IssueNumber);
    }

    public void AddAdPage()
    {
        bool isFront;
        var page = ReadyNewPage(out isFront) as CatalogPage;
        // The current NumPageSides value is given to the ad page as its page number.
        page.InitializeAdPage(isFront, IssueNumber, NumPageSides);
    }

    /// <summary>
    /// Takes two consecutive sides and marks both as halves of one side-by-side ad.
    /// </summary>
    public void AddSideBySideAdPage()
    {
        bool isFront;

        var page = ReadyNewPage(out isFront) as CatalogPage;
        page.InitializeAdPage(isFront, IssueNumber, NumPageSides, true);

        var pageNext = ReadyNewPage(out isFront) as CatalogPage;
        pageNext.InitializeAdPage(isFront, IssueNumber, NumPageSides, true);
    }

    public void AddItemListPage(List<Vinyl> items)
    {
        bool isFront;
        var page = ReadyNewPage(out isFront) as CatalogPage;
        page.InitializeItemsList(isFront, IssueNumber, items);
    }

    /// <summary>
    /// Fills whole leaves directly. The front gets up to three vinyls, and the back gets the next
    /// three or an ad page once the list runs out. Each side is counted in NumPageSides. Example:
    /// four vinyls give one leaf with three on the front and one on the back.
    /// </summary>
    private void AddShopItems(List<VinylData> vinyls)
    {
        while (vinyls.Count > 0)
        {
            var page = AddNewPage() as CatalogPage;
            List<Vinyl> itemList = new List<Vinyl>();
            GetFristThree(vinyls, itemList);
            page.InitializeItemsList(true, IssueNumber, itemList);
            NumPageSides++;

            if (vinyls.Count > 0)
            {
                List<Vinyl> nextItemList = new List<Vinyl>();
                GetFristThree(vinyls, nextItemList);
                page.InitializeItemsList(false, IssueNumber, nextItemList);
                NumPageSides++;
            }
            else
            {
                page.InitializeAdPage(false, IssueNumber, NumPageSides);
                NumPageSides++;
            }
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
}
