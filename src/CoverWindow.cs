/*
 * Shows a carousel of covers, one per qualifying unlocked vinyl, that the player steps through by
 * buttons or the horizontal axis and picks one to play. Show stores the close callback, opens,
 * builds the items and centres the requested index. Next and Previous shift only the two affected
 * items and are throttled by timeSinceLastChange. Selecting sets itemSelected, which blocks
 * navigation, Update and ordinary Close, until the vinyl animation ends and CloseInternal closes
 * the window directly.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class CoverWindow : BaseWindow {

    [SerializeField]
    private Transform CoverList = null;

    [SerializeField]
    private Button PreviousButton = null;

    [SerializeField]
    private Button NextButton = null;

    [SerializeField]
    private Button GoToMapButton = null;

    [SerializeField]
    private AudioSource ItemSelectedSound = null;

    private List<BaseCoverWindowItem> items = new List<BaseCoverWindowItem>();

    private int currentIndex;
    private bool itemSelected;
    private System.Action closeCallback;
    /// <summary>
    /// Seconds since the last Next or Previous step; reset on enable and after each step, and
    /// advanced only in Update.
    /// </summary>
    private float timeSinceLastChange;

    public CoverWindow() {
    }

    public static CoverWindow Instance { get; private set; }

    /// <summary>
    /// Clamps into the item range and then lays out every item. With 3 items, a value of 5 becomes
    /// 2, so items 0 and 1 go right and item 2 is centred. With no items the clamp leaves -1.
    /// </summary>
    public int CurrentIndex {
        get { return currentIndex; }
        set {
            currentIndex = value;
            if (currentIndex < 0) {
                currentIndex = 0;
            }
            if (currentIndex > items.Count - 1) {
                currentIndex = items.Count - 1;
            }

            for (int i = 0; i < items.Count; i++) {
                if (i < currentIndex) {
                    items[i].GoToRight();
                }
                else if (i > currentIndex) {
                    items[i].GoToLeft();
                }
                else {
                    items[i].GoToCenter();
                }
            }

            UpdateButtons();
        }
    }

    public void Show(int index, System.Action closeCallback) {
        this.closeCallback = closeCallback;

        Open();
        InitializeItems();
        this.CurrentIndex = index;
        this.itemSelected = false;
        MusicRoom.Instance.OnWindowOpened();
    }

    /// <summary>
    /// While a selection is running, outside close requests are ignored so the animation can
    /// finish; CloseInternal skips this check.
    /// </summary>
    public override void Close() {
        if (itemSelected) {
            return;
        }

        CloseInternal();
    }

    private void CloseInternal() {
        base.Close();
        MusicRoom.Instance.OnWindowClosed();

        if (closeCallback != null) {
            closeCallback();
        }
    }

    protected override void OnClose() {
        base.OnClose();

        ClearItems();
    }

    public void Next() {
        if (itemSelected || currentIndex >= items.Count - 1) {
            return;
        }

        // At most one step per 0.6 seconds, so a held stick does not race through the covers.
        if (timeSinceLastChange < 0.6f) {
            return;
        }

        timeSinceLastChange = 0;
        items[currentIndex].GoToRight();
        currentIndex++;
        items[currentIndex].GoToCenter();
        UpdateButtons();
    }

    public void Previous() {
        if (itemSelected || currentIndex <= 0) {
            return;
        }

        if (timeSinceLastChange < 0.6f) {
            return;
        }

        timeSinceLastChange = 0;
        items[currentIndex].GoToLeft();
        currentIndex--;
        items[currentIndex].GoToCenter();
        UpdateButtons();
    }

    public void SelectCurrentItem() {
        if (itemSelected) {
            return;
        }

        GoToMapButton.interactable = false;
        itemSelected = true;
        MusicRoom.Instance.PrepareForVinylSelection();

        Vinyl currentVinyl = items[currentIndex].Vinyl;

        // Music stops only once the cover animation finishes, then the vinyl is played; the window
        // closes only after that second callback.
        items[currentIndex].BringOutVinyl(() => {
            MusicManager.Instance.StopMusic(0f);
            MusicRoom.Instance.PutVinylOn(currentVinyl, () => {
                // Called by name, so renaming HideCurrentItem breaks it silently; it runs 0.1
                // seconds after CloseInternal starts.
                this.Invoke("HideCurrentItem", 0.1f);
                CloseInternal();
            });
        });

        ItemSelectedSound.Play();
    }

    private void HideCurrentItem() {
        // Guards against the list having changed during the delay before this runs.
        if (currentIndex < 0 || currentIndex >= items.Count) {
            return;
        }

        items[currentIndex].gameObject.SetActive(false);
    }

    protected override void Awake() {
        Instance = this;

        base.Awake();
    }

    private void OnEnable() {
        timeSinceLastChange = 0f;
    }

    protected override void Update() {
        if (items.Count == 0 || itemSelected) {
            return;
        }

        timeSinceLastChange += Time.deltaTime;

        if (IsOpen) {
            // A positive axis moves to the previous cover and a negative one to the next, matching
            // items sliding right when they fall behind the current index.
            if (InputManager.GetAxisRaw("Horizontal") > 0.75f) {
                Previous();
            }
            else if (InputManager.GetAxisRaw("Horizontal") < -0.75f) {
                Next();
            }
        }
    }

    private void InitializeItems() {
        List<Vinyl> vinyls = GameManager.State.Jack.UnlockedVinyls;

        // Reactivates existing items, including one hidden after a past selection.
        for(int i = 0; i < items.Count; i++) {
            items[i].gameObject.SetActive(true);
        }

        // Starts at the current item count, so on a fresh open, with items cleared, every unlocked
        // vinyl is checked; those neither purchasable nor preset get no cover.
        for(int i = items.Count; i < vinyls.Count; i++) {
            if (vinyls[i].IsAvailableForPurchase || vinyls[i].IsPreset) {
                AddItem(vinyls[i]);
            }
        }
    }

    private void AddItem(Vinyl vinyl) {
        BaseCoverWindowItem item = Instantiate(MusicRoom.Instance.GetICovertemTemplate().gameObject).GetComponent<BaseCoverWindowItem>();
        item.transform.SetParent(CoverList);
        item.transform.localScale = Vector3.one;
        item.transform.localPosition = Vector3.zero;
        item.gameObject.SetActive(true);
        item.Initialize(vinyl, SelectCurrentItem);

        items.Add(item);
    }

    private void UpdateButtons() {
        PreviousButton.interactable = currentIndex > 0;
        NextButton.interactable = currentIndex < items.Count - 1;
    }

    private void ClearItems() {
        foreach(BaseCoverWindowItem item in items) {
            // Destroyed at once rather than at frame end, so a following Show starts from an empty
            // list.
            GameObject.DestroyImmediate(item.gameObject);
        }

        items.Clear();
    }
}
