/*
 * Draws a gang as a pyramid of photo frames, where row i holds i+1 frames joined by wires to the
 * two frames below, and lets the player arrest members or move between open gangs. Show stores the
 * gang and the parent canvas and then starts the Initialize coroutine, which rebuilds the frames
 * and wires from scratch. Update moves every wire each frame to follow its frames.
 * OnMemberArrested closes the gang and then plays either the drop animation or the reward flow.
 * The initializing flag blocks a second rebuild or a gang switch while a rebuild is still waiting.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using TMPro;

public class GangScreen : BaseWindowSingleton<GangScreen> {
    [SerializeField]
    private TextMeshProUGUI GangName;
    [SerializeField]
    private TextMeshProUGUI GangReward;
    [SerializeField]
    private GangFrame FrameTemplate;
    [SerializeField]
    private Transform FramesRoot;
    [SerializeField]
    private GameObject WireTemplate;
    [SerializeField]
    private Transform WiresRoot;
    [SerializeField]
    private GameObject InvestigationClosedObject;
    [SerializeField]
    private GameObject GangEliminatedObject;

    /// <summary>
    /// Layout in anchored UI units: frame size, the gaps between frames, the random jitter ranges,
    /// and the length of the wire template along its local z axis.
    /// </summary>
    private const float frameWidth = 105f;
    private const float frameHeight = 125f;
    private const float spacingH = 65f;
    private const float spacingV = 30f;
    private const float minRandH = -30f;
    private const float maxRandH = 30f;
    private const float minRandV = -15f;
    private const float maxRandV = 15f;
    private const float wireLength = 100f;

    private UIGroupNavigation framesNavigation;

    private Canvas canvas;
    
    [System.NonSerialized]
    private Gang gang;
    public Gang Gang => gang;

    /// <summary>
    /// Set while Initialize runs, and cleared by OnClose, so a rebuild that was cut off does not
    /// block the next one.
    /// </summary>
    private bool initializing;

    /// <summary>
    /// Starts at 5 but is replaced by the member count in Initialize, so it only matters before the
    /// first rebuild.
    /// </summary>
    private int numLevels = 5;
    /// <summary>
    /// frames[i] has exactly i+1 entries. realFrames holds one frame per row, in row order, and
    /// that frame shows gang.Members[i]; every other frame shows an empty GangMember.
    /// </summary>
    private List<List<GangFrame>> frames = new List<List<GangFrame>>();
    private List<GangFrame> realFrames = new List<GangFrame>();
    /// <summary>
    /// wires[i] holds two wires per frame of row i, at index 2j and 2j+1, in the order
    /// GenerateWires creates them and UpdateWires reads them.
    /// </summary>
    private List<List<GameObject>> wires = new List<List<GameObject>>();

    protected override void Awake() {
        base.Awake();

        framesNavigation = FramesRoot.GetComponent<UIGroupNavigation>();
    }

    public void Show(Gang gang) {
        // The gang must be set before Open, because OnOpen reads gang.Id.
        this.gang = gang;

        canvas = GetComponentInParent<Canvas>();

        Open();
        StartCoroutine(Initialize());
    }

    /// <summary>
    /// Simulates a pointer click on the row's real frame by passing a new PointerEventData, so the
    /// button's normal click handling runs.
    /// </summary>
    public void ChooseFrame(int memberIndex) {
        Button button = realFrames[memberIndex].GetComponent<Button>();
        button.OnPointerClick(new PointerEventData(EventSystem.current));
    }

    /// <summary>
    /// Returns the root of the top-row real frame, which shows gang.Members[0].
    /// </summary>
    public Transform GetLeaderTransform() {
        return realFrames[0].GetRoot();
    }

    public void ShowPreviousGang() {
        if (initializing) {
            return;
        }

        // Finds the current gang's index, then walks backwards to the nearest gang that is not
        // closed. If there is none, nothing changes.
        for (int i = 0; i < GameManager.State.Gangs.Count; i++) {
            if (GameManager.State.Gangs[i].Id == gang.Id) {
                for (int j = i - 1; j >= 0; j--) {
                    Gang previousGang = GameManager.State.Gangs[j];
                    if (!previousGang.IsClosed) {
                        gang = previousGang;
                        StartCoroutine(Initialize());
                        return;
                    }
                }
            }
        }
    }

    public void ShowNextGang() {
        if (initializing) {
            return;
        }

        for (int i = 0; i < GameManager.State.Gangs.Count; i++) {
            if (GameManager.State.Gangs[i].Id == gang.Id) {
                for (int j = i + 1; j < GameManager.State.Gangs.Count; j++) {
                    Gang nextGang = GameManager.State.Gangs[j];
                    if (!nextGang.IsClosed) {
                        gang = nextGang;
                        StartCoroutine(Initialize());
                        return;
                    }
                }
            }
        }
    }

    /// <summary>
    /// The gang is closed and its frames are disabled before the reward is paid and the animations
    /// start, so no second member can be chosen.
    /// </summary>
    public void OnMemberArrested(GangMember member) {
        gang.Close();

        DisableAllFrames();

        GameManager.State.Jack.Earn(member.ArrestReward);

        if (member.IsLeader) {
            StartCoroutine(DropFrames(member));
        }
        else {
            StartCoroutine(ShowArrestRewardWindow(member));
        }

        // Refreshes the investigations list only while that window is open.
        if (BaseWindowSingleton<InvestigationsWindow>.Instance.IsOpen) {
            BaseWindowSingleton<InvestigationsWindow>.Instance.UpdateGangs();
        }
    }

    protected override void OnOpen() {
        // For these two gang ids, a warning is shown once per saved state, and the flag is stored
        // in the game state.
        if (gang.Id == GangDatabase.Instance.VargasGangId || gang.Id == GangDatabase.Instance.SandsGangId) {
            if (!GameManager.State.Mafia.ShownInvestigationWarning) {
                GameManager.State.Mafia.ShownInvestigationWarning = true;
                BaseWindowSingleton<DeputyGenericTutorialWindow>.Instance.Show(TextDatabase.GetLocalizedText("MafiaInvestigationWarning"), true, null);
            }
        }
    }

    protected override void OnClose() {
        initializing = false;
    }

    /// <summary>
    /// Walks the same triangle shape that GenerateFrames built, so it needs frames to match
    /// numLevels.
    /// </summary>
    private void DisableAllFrames() {
        framesNavigation.Deactivate();

        for (int i = numLevels-1; i >= 0; i--) {
            for (int j = 0; j < i + 1; j++) {
                frames[i][j].Disable();
            }
        }
    }

    private IEnumerator DropFrames(GangMember member) {
        // Drops frames row by row from the bottom up, with a random 0.05–0.2 s delay after each
        // one.
        for (int i = numLevels - 1; i >= 0; i--) {
            for (int j = 0; j < i + 1; j++) {
                frames[i][j].GetComponent<Animator>().SetTrigger("Drop");
                yield return new WaitForSeconds(Random.Range(0.05f, 0.2f));
            }
        }

        yield return new WaitForSeconds(1.0f);

        // The eliminated window and then the reward window are chained through callbacks, and the
        // screen closes 0.5 s after the reward window reports back.
        if (gang.IsEliminated) {
            bool showingWindow = true;
            GangEliminatedObject.SetActive(true);
            BaseWindowSingleton<GangEliminatedWindow>.Instance.Show(member.Gang, () => {
                BaseWindowSingleton<GangMemberArrestRewardWindow>.Instance.Show(member, () => {
                    showingWindow = false;
                });
            });

            yield return new WaitWhile(() => showingWindow);

            yield return new WaitForSeconds(0.5f);

            Close();
        }
    }

    private IEnumerator ShowArrestRewardWindow(GangMember member) {
        InvestigationClosedObject.SetActive(true);

        yield return new WaitForSeconds(1.0f);

        BaseWindowSingleton<GangMemberArrestRewardWindow>.Instance.Show(member, Close);
    }

    private IEnumerator Initialize() {
        if (initializing) {
            yield break;
        }

        initializing = true;

        // Old frames and wires are cleared first, because GenerateFrames and GenerateWires only
        // add to the lists.
        ClearAll();

        GangName.text = gang.Name;
        GangReward.text = TextFormatter.Money(gang.Reward);

        numLevels = gang.Members.Count;

        GangEliminatedObject.SetActive(false);

        GenerateFrames();
        GenerateWires();

        // After the 0.5 s pause, a closed but not eliminated gang shows the closed banner for 2 s
        // and then closes the screen. An open gang activates navigation with the last item
        // selected.
        yield return new WaitForSeconds(0.5f);

        if (gang.IsClosed) {
            if (gang.IsEliminated) {
                GangEliminatedObject.SetActive(true);
            }
            else {
                InvestigationClosedObject.SetActive(true);

                yield return new WaitForSeconds(2f);

                Close();
            }
        }
        else {
            framesNavigation.Activate();
            framesNavigation.SelectLastItem();
        }

        initializing = false;
    }

    private void GenerateFrames() {
        // Centres the pyramid vertically. For 5 levels: 5·125 + 4·30 = 745, so the top row sits at
        // 372.5 − 62.5 = 310, and each row below is 155 lower.
        float startPosY = numLevels * frameHeight + (numLevels-1) * spacingV;
        float yPos = startPosY * 0.5f - frameHeight/2;

        int currIndex = 0;
        for (int i = 0; i < numLevels; i++) {
            frames.Add(new List<GangFrame>());

            int framesInRow = i + 1;
            // 52.5 is half of frameWidth, so the row is centred. For 3 frames: 3·105 + 2·65 = 445,
            // giving x = −170, 0 and 170 before jitter.
            float startPosix = framesInRow * frameWidth + (framesInRow-1) * spacingH;
            float xPos = 52.5f - startPosix * 0.5f;
            for (int j = 0; j < framesInRow; j++) {
                // The horizontal jitter moves only this frame, within ±30 of the grid.
                float randH = Random.Range(minRandH, maxRandH);

                // currIndex grows by 0 or 1 per row, so it always stays within row i. The real
                // members therefore form a path down the pyramid, each one under or beside the one
                // above.
                GangMember member = j == currIndex ? gang.Members[i] : new GangMember();

                GangFrame frame = AddFrame(xPos + randH, yPos + Random.Range(minRandV, maxRandV), member);
                frames[i].Add(frame);
                xPos += frameWidth + spacingH;

                if (j == currIndex) {
                    realFrames.Add(frame);
                }
            }

            yPos -= frameHeight + spacingV;
            // Random.Range with int arguments excludes the upper bound, so this adds 0 or 1.
            currIndex += Random.Range(0, 2);
        }

        FramesRoot.GetComponent<UIGroupNavigation>().ForceFixNavigation();
    }

    private void GenerateWires() {
        // Frame j of row i links to frames j and j+1 of the row below, which gives
        // (numLevels−1)·numLevels wires in total.
        for (int i = 0; i < numLevels - 1; i++) {
            wires.Add(new List<GameObject>());
            for (int j = 0; j < i + 1; j++) {
                GameObject wire1 = CreateWire(frames[i][j].BottomPinPosition, frames[i + 1][j].TopPinPosition);
                wires[i].Add(wire1);

                GameObject wire2 = CreateWire(frames[i][j].BottomPinPosition, frames[i + 1][j+1].TopPinPosition);
                wires[i].Add(wire2);
            }
        }
    }

    protected override void Update() {
        base.Update();

        UpdateWires();
    }

    private void UpdateWires() {
        // Skips the work until the first rebuild creates wires, which also keeps canvas unused
        // before Show sets it.
        if (wires.Count == 0) {
            return;
        }

        for (int i = 0; i < numLevels - 1; i++) {
            for (int j = 0; j < i + 1; j++) {
                GameObject wire1 = wires[i][j*2];
                SetupWire(wire1, frames[i][j].BottomPinPosition, frames[i + 1][j].TopPinPosition);

                GameObject wire2 = wires[i][j * 2 + 1];
                SetupWire(wire2, frames[i][j].BottomPinPosition, frames[i + 1][j + 1].TopPinPosition);
            }
        }
    }

    private GangFrame AddFrame(float x, float y, GangMember member) {
        GangFrame frame = Instantiate(FrameTemplate);

        frame.Initialize(member);

        frame.transform.SetParent(FramesRoot);
        frame.transform.localScale = new Vector3(1f, 1f, 1f);

        // Raises a leader's frame by 30 units above the row's jittered height.
        if (member.IsLeader) {
            y += 30;
        }

        frame.GetComponent<RectTransform>().anchoredPosition = new Vector3(x, y, 0f);

        return frame;
    }

    GameObject CreateWire(Vector3 start, Vector3 end) {
        GameObject newWire = Instantiate(WireTemplate.gameObject);
        newWire.transform.SetParent(WiresRoot);

        SetupWire(newWire, start, end);

        return newWire;
    }

    void SetupWire(GameObject wire, Vector3 start, Vector3 end) {
        // Wires are placed in world space. Dividing by the canvas scale turns world distance into
        // the template's local units, assuming a 100-unit template along z.
        float canvasScale = 1f / canvas.transform.localScale.x;

        wire.transform.position = start;
        wire.transform.LookAt(end);
        float distance = Vector3.Distance(start, end);
        // Example: with a canvas scale of 0.01 and a distance of 2 world units, 100 / 100 · 2 = 2,
        // so the wire is stretched to twice its length along z.
        float lengthScale = canvasScale / wireLength * distance;
        wire.transform.localScale = new Vector3(1f, 1f, lengthScale);
    }

    void ClearAll() {
        // Each child is deactivated before Destroy, because Destroy only takes effect at the end
        // of the frame, and the deactivation hides the old frames at once.
        foreach (Transform child in FramesRoot) {
            child.gameObject.SetActive(false);
            Destroy(child.gameObject);
        }
        frames.Clear();
        realFrames.Clear();

        foreach (Transform child in WiresRoot) {
            child.gameObject.SetActive(false);
            Destroy(child.gameObject);
        }
        wires.Clear();

        InvestigationClosedObject.SetActive(false);
        GangEliminatedObject.SetActive(false);
    }
}
