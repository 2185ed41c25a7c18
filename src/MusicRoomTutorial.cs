/*
 * Half a second after Start, shows the music room tutorial on day 3. On the first day with catalog
 * issue 1 not yet opened, it shows a two-step catalog tutorial. The room is blurred through
 * MusicRoom while each window is up. The catalog steps point at the catalog button, wait for the
 * catalog to open, flip to its next page, and show the second message half a second later.
 */
using System.Collections;
using UnityEngine;

public class MusicRoomTutorial : MonoBehaviour
{
    [SerializeField]
    private GenericTutorialWindow TutorialWindow;
    [SerializeField]
    private TutorialOverlay CatalogButtonOverlay;

    private bool shownTutorial;

    private IEnumerator Start()
    {
        yield return new WaitForSeconds(0.5f);
        StartTutorial();
    }

    private void StartTutorial()
    {
        ShowTutorial(() =>
        {
            MusicRoom.Instance.OnWindowClosed();
        });
    }

    private void ShowTutorial(System.Action callback)
    {
        // The callback runs only on this early return; when a tutorial is shown, its window
        // callbacks unblock the room instead.
        if (!GameSettings.Current.Tutorial.IsEnabled || shownTutorial)
        {
            callback();
            return;
        }

        if (GameManager.State.Day == 3)
        {
            shownTutorial = true;
            MusicRoom.Instance.OnWindowOpened();
            string title = TextDatabase.GetLocalizedText("MusicRoomTutorialTitle");
            string text = TextDatabase.GetLocalizedText("MusicRoomTutorial");
            string button = TextDatabase.GetLocalizedText("Proceed");
            TutorialWindow.Show(title, text, button, () =>
            {
                MusicRoom.Instance.OnWindowClosed();
            });
        }

        int issueNumber = VinylCatalogDatabase.Instance.GetCurrentIssue(GameManager.State.Day);
        // Runs only when the current issue is 1 and LastCatalogOpened is below 1.
        if (issueNumber == 1 && issueNumber > GameManager.State.Jack.LastCatalogOpened)
        {
            shownTutorial = true;
            MusicRoom.Instance.OnWindowOpened();
            ShowCatalogMessage(1, () =>
            {
                MusicRoom.Instance.OnWindowClosed();
                CatalogButtonOverlay.Show(() =>
                {
                    // The handler stays subscribed to OnOpenEvent, so this flag limits it to the
                    // first opening after the overlay.
                    bool waitingForCatalog = true;
                    CatalogWindow.Instance.OnOpenEvent += () =>
                    {
                        if (waitingForCatalog)
                        {
                            waitingForCatalog = false;
                            CatalogWindow.Instance.Pages.FlipToNextPage();
                            // Invoked by name, so the string must match the method name.
                            Invoke("ShowCatalogMessage2", 0.5f);
                        }
                    };
                });
            });
        }
    }

    private void ShowCatalogMessage(int index, System.Action callback)
    {
        // Index 1 reads the keys CatalogTutorial1Title and CatalogTutorial1.
        string title = TextDatabase.GetLocalizedText($"CatalogTutorial{index}Title");
        string text = TextDatabase.GetLocalizedText($"CatalogTutorial{index}");
        string button = TextDatabase.GetLocalizedText("Proceed");
        TutorialWindow.Show(title, text, button, callback);
    }

    private void ShowCatalogMessage2()
    {
        ShowCatalogMessage(2, null);
    }
}
