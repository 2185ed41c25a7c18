/*
 * Keeps pages cloned from a template and turns them forward or back one at a time. ReadyNewPage
 * counts sides and creates a page on each odd side. Flips activate the neighbouring page, hide the
 * covered one when the turn animation ends and restore navigation after a short delay, which also
 * clears TurningPage. SetPagesPositioning then picks the cover, double-spread or back layout from
 * CurrentPageIndex.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Booklet : MonoBehaviour
{
    public int CurrentPageIndex { get; private set; }
    public int NumPages { get { return pages.Count; } }
    public int NumPageSides { get; protected set; }
    public bool TurningPage { get; private set; }

    [SerializeField] private Animator PagesAnimator;
    [SerializeField] private UIGroupNavigation Group;
    [SerializeField] private BookletPage PageTemplate;
    protected List<BookletPage> pages = new List<BookletPage>();

    public void FlipToNextPage()
    {
        // CurrentPageIndex equals pages.Count once the last page has turned, so there is nothing
        // left to flip.
        if (CurrentPageIndex >= pages.Count) { return; }
        if (TurningPage) { return; }

        TurningPage = true;

        pages[CurrentPageIndex].FlipNext(
        () =>
        {
            // This runs after CurrentPageIndex has been incremented below. For example, turning
            // page 2 sets it to 3, so page 1, now fully covered, is hidden.
            int index = CurrentPageIndex - 2;

            if (index >= 0)
            {
                pages[index].gameObject.SetActive(false);
            }
            // The 0.1 s delay keeps TurningPage true a little past the animation, so input during
            // it is ignored.
            Invoke("ActivateNavigation", 0.1f);
        });

        // Making the turning page the last sibling draws it above the other pages during the turn.
        pages[CurrentPageIndex].transform.SetAsLastSibling();
        CurrentPageIndex++;

        if (CurrentPageIndex < pages.Count)
        {
            // The next page is activated so it can be seen under the page being turned.
            pages[CurrentPageIndex].gameObject.SetActive(true);
        }

        SetPagesPositioning();
    }

    public void FlipToPreviousPage()
    {
        if (CurrentPageIndex <= 0) { return; }
        if (TurningPage) { return; }

        TurningPage = true;

        // After the decrement, CurrentPageIndex is the page being turned back. For example, going
        // from 3 flips page 2 back.
        CurrentPageIndex--;

        if (CurrentPageIndex >= 1)
        {
            pages[CurrentPageIndex - 1].gameObject.SetActive(true);
            // The page before it reappears already turned, without animating.
            pages[CurrentPageIndex - 1].FlipNextInstantly();
        }

        pages[CurrentPageIndex].FlipPrevious(() =>
        {
            // Once the page is back, the page after it is hidden. For example, returning page 2
            // hides page 3.
            int index = CurrentPageIndex + 1;

            if (pages.Count > index)
            {
                pages[index].gameObject.SetActive(false);
            }

            Invoke("ActivateNavigation", 0.1f);
        });

        pages[CurrentPageIndex].transform.SetAsLastSibling();

        SetPagesPositioning();
    }

    public void ClearPages()
    {
        NumPageSides = 0;

        foreach (BookletPage page in pages)
        {
            // Destroyed objects compare equal to null in Unity, so pages already destroyed
            // elsewhere are skipped.
            if(page != null) 
                DestroyImmediate(page.gameObject);
        }

        pages.Clear();

        TurningPage = false;
        CurrentPageIndex = 0;
    }

    protected void ActivateNavigation()
    {
        Group.ForceActivate();
        TurningPage = false;
    }

    protected void SetPagesPositioning()
    {
        // Index 0 shows the cover, an index past the last page shows the back, and any other index
        // shows a double spread. For example, with 3 pages, index 3 shows the back.
        if (CurrentPageIndex == 0)
        {
            PagesAnimator.SetTrigger("ShowCover");
        }
        else if (CurrentPageIndex < pages.Count)
        {
            PagesAnimator.SetTrigger("ShowDouble");
        }
        else
        {
            PagesAnimator.SetTrigger("ShowBack");
        }
    }

    protected BookletPage ReadyNewPage(out bool isFront)
    {
        // Sides alternate: side 1 creates page 0, side 2 reuses page 0 for its back, and side 3
        // creates page 1. The count continues across calls until ClearPages resets it.
        NumPageSides++;
        isFront = NumPageSides % 2 == 1;

        BookletPage currentPage = null;

        if (isFront)
        {
            currentPage = AddNewPage();
        }
        else
        {
            currentPage = pages[pages.Count - 1];
        }

        return currentPage;
    }

    protected BookletPage AddNewPage()
    {
        BookletPage newPage = Instantiate(PageTemplate.gameObject).GetComponent<BookletPage>();

        newPage.transform.SetParent(PageTemplate.transform.parent);
        newPage.transform.localPosition = Vector3.zero;
        newPage.transform.localScale = Vector3.one;
        newPage.transform.localRotation = Quaternion.identity;
        // Only the first page starts active; later pages become active as flips reach them.
        newPage.gameObject.SetActive(pages.Count == 0);
        // New pages go first in sibling order, so later pages draw beneath earlier ones.
        newPage.transform.SetAsFirstSibling();

        pages.Add(newPage);

        return newPage;
    }

    private void Awake()
    {
        // The template stays hidden and serves only as the source for clones.
        PageTemplate.gameObject.SetActive(false);
    }

    private void OnEnable()
    {
        CurrentPageIndex = 0;

        // A turn cut short by disabling never reaches its end callback, so navigation is restored here.
        if (TurningPage)
        {
            ActivateNavigation();
        }

        for (int i = 0; i < pages.Count; i++)
        {
            // Re-enabling always returns to the cover, with only the first page active.
            pages[i].gameObject.SetActive(i == 0);
        }
    }
}
