/*
 * Shows the player's vinyls as covers in a fixed set of shelf slots. OnEnable rebuilds the slots
 * from the unlocked vinyls and enables interaction. AddNewVinyl fills the next free slot, and the
 * last filled cover is set to lean.
 */
using UnityEngine;

public class MusicShelf : MonoBehaviour
{
    [SerializeField]
    private BaseCoverOnShelf[] Covers;

    [SerializeField]
    private CanvasGroup CanvasGroup;

    [SerializeField]
    private UIGroupNavigation Navigation;

    private bool isEnabled;

    /// <summary>
    /// Switches interactivity, raycasts and UI navigation together so the shelf locks as one.
    /// </summary>
    public bool IsEnabled
    {
        get
        {
            return isEnabled;
        }
        set
        {
            isEnabled = value;
            CanvasGroup.interactable = value;
            CanvasGroup.blocksRaycasts = value;

            if (isEnabled)
            {
                Navigation.Activate(true);
            }
            else
            {
                Navigation.Deactivate();
            }
        }
    }

    public void PutBack()
    {
        for (int i = 0; i < Covers.Length; i++)
        {
            if (Covers[i].gameObject.activeSelf)
            {
                Covers[i].PutBack();
            }
        }
    }

    public void AddNewVinyl(Vinyl vinyl)
    {
        // If every slot is already active, the vinyl is not placed.
        for (int i = 0; i < Covers.Length; i++)
        {
            if (Covers[i].gameObject.activeSelf)
            {
                continue;
            }

            // The lean moves from the previous last cover to the new one.
            if (i > 0)
            {
                Covers[i - 1].SetIsLeaned(false);
            }

            Covers[i].gameObject.SetActive(true);
            Covers[i].Initialize(vinyl, true, i, this);
            Covers[i].PutBack();
            Covers[i].SetIsLeaned(true);

            break;
        }
    }

    private void OnEnable()
    {
        InitializeItems();
        IsEnabled = true;
    }

    private void InitializeItems()
    {
        var vinyls = GameManager.State.Jack.UnlockedVinyls;
        int coverIndex = 0;
        BaseCoverOnShelf lastInsertedCover = null;

        // Runs while vinyls or slots remain. Vinyls neither for sale nor preset take no slot, and
        // once the vinyls run out the remaining slots are hidden. Example: five vinyls, three
        // qualifying, and six slots fill slots 0 to 2, then i = 5 to 7 hide slots 3 to 5.
        for (int i = 0; i < vinyls.Count || coverIndex < Covers.Length; i++)
        {
            if (i >= vinyls.Count)
            {
                Covers[coverIndex].gameObject.SetActive(false);
                coverIndex++;
                continue;
            }

            Vinyl vinyl = vinyls[i];
            if (vinyl.IsAvailableForPurchase || vinyl.IsPreset)
            {
                lastInsertedCover = Covers[coverIndex];
                lastInsertedCover.gameObject.SetActive(true);
                lastInsertedCover.Initialize(vinyl, false, coverIndex, this);
                coverIndex++;
            }
        }

        if (lastInsertedCover != null)
        {
            lastInsertedCover.SetIsLeaned(true);
        }
    }
}
