/*
 * Persistent singleton window for the music room. Awake destroys any earlier instance's root,
 * instantiates the object set for the player's current music player type, and keeps its own root
 * across scene loads. Other windows call OnWindowOpened and OnWindowClosed to blur the camera and
 * lock or unlock the map and catalog buttons. The closing flag makes those calls no-ops and lets
 * OnClose hide the canvases, then either activate the preloaded Map scene or fade back in.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MusicRoom : BaseWindow
{
    public static MusicRoom Instance { get; private set; }

    [SerializeField]
    private Canvas MainCanvas;
    [SerializeField]
    private Canvas WindowsCanvas;
    [SerializeField]
    private Animator CameraBlur;

    [SerializeField]
    private CoverWindow CoverWindow;
    [SerializeField]
    private Button GoToMapButton;

    [SerializeField]
    private CatalogButton CatalogButton;

    [SerializeField]
    private Transform ObjectSetRoot;
    /// <summary>
    /// True from GoToMap or PrepareForVinylSelection until OnClose runs the exit steps.
    /// </summary>
    private bool closing;
    private AsyncOperation preloadOperation;
    /// <summary>
    /// Set once the Map preload has started, so each instance starts it at most once.
    /// </summary>
    private bool mapLoaded;

    private MusicRoomObjectSet currentObjects;

    public override void Open()
    {
        GoToMapButton.interactable = true;
        MainCanvas.enabled = true;
        base.Open();
    }

    public void OnWindowOpened()
    {
        if (closing)
        {
            return;
        }

        // Blur is turned on only at FX quality 1 or higher, but OnWindowClosed always clears it.
        if (GameSettings.Current.FXQuality >= 1)
        {
            CameraBlur.SetBool("IsBlurred", true);
        }
        GoToMapButton.interactable = false;
        CatalogButton.Hide();
    }

    public void OnWindowClosed()
    {
        if (closing)
        {
            return;
        }

        CameraBlur.SetBool("IsBlurred", false);
        GoToMapButton.interactable = true;
        CatalogButton.Show();
        currentObjects.Shelf.IsEnabled = true;
    }

    public void GoToMap()
    {
        if (closing)
        {
            return;
        }

        closing = true;
        CoverWindow.Close();
        // The shelf is put back and the window is closed only after the fade-out finishes.
        ScreenFade.FadeOut(() =>
        {
            currentObjects.Shelf.PutBack();
            Close();
        });
    }

    public BaseCoverWindowItem GetICovertemTemplate()
    {
        return currentObjects.CoverWindowItemTemplate;
    }

    public void PrepareForVinylSelection()
    {
        // From here on, OnWindowOpened and OnWindowClosed are ignored, and the next OnClose
        // performs the exit steps.
        closing = true;
        CameraBlur.SetBool("IsBlurred", false);
        GoToMapButton.interactable = false;
        CatalogButton.Hide();
        currentObjects.Shelf.IsEnabled = false;
    }

    public void PutVinylOn(Vinyl vinyl, System.Action flyInCallback)
    {
        // Once the player reports that the record is playing, the buttons are locked again and the
        // coroutine starts the music.
        currentObjects.MusicPlayer.PutOn(vinyl, flyInCallback,
            () =>
            {
                GoToMapButton.interactable = false;
                CatalogButton.Hide();
                StartCoroutine(OnVinylSelectedCoroutine(vinyl));
            });
    }

    public void AddNewVinyl(Vinyl vinyl)
    {
        currentObjects.Shelf.AddNewVinyl(vinyl);
    }

    public override void Close()
    {
        base.Close();

        // Pre-load the map while waiting for the music to play
        if (!mapLoaded)
        {
            mapLoaded = true;
            // With allowSceneActivation false, the Map scene loads in the background without
            // switching to it; OnClose sets it to true to switch.
            preloadOperation = SceneManager.LoadSceneAsync("Map");
            preloadOperation.allowSceneActivation = false;
            preloadOperation.priority = 1;
        }
    }

    protected override void Awake()
    {
        // A newer MusicRoom replaces the old one by destroying the old root, which would otherwise
        // persist through DontDestroyOnLoad.
        if (Instance != null && Instance != this)
        {
            Destroy(Instance.transform.root.gameObject);
        }

        SelectCurrentObjectSet();

        base.Awake();
        Instance = this;
        DontDestroyOnLoad(transform.root.gameObject);
    }

    protected override void OnOpen()
    {
        base.OnOpen();
        currentObjects.Shelf.IsEnabled = true;
    }

    protected override void OnClose()
    {
        base.OnClose();
        // A close without the closing flag runs only the base behaviour.
        if (!closing)
        {
            return;
        }

        closing = false;
        MainCanvas.enabled = false;
        WindowsCanvas.enabled = false;

        if (preloadOperation != null)
        {
            preloadOperation.allowSceneActivation = true;
            preloadOperation = null;
        }
        else
        {
            ScreenFade.FadeIn();
        }
    }

    private void SelectCurrentObjectSet()
    {
        switch (GameManager.State.Jack.CurrentPlayer)
        {
            case MusicPlayers.Vinyl:
                currentObjects = CreateObjectSet("Prefabs/MusicRoom/Vinyl");
                break;
            case MusicPlayers.Cassette:
                currentObjects = CreateObjectSet("Prefabs/MusicRoom/Cassette");
                break;
            case MusicPlayers.CD:
                currentObjects = CreateObjectSet("Prefabs/MusicRoom/CD");
                break;
            default:
                // Any other player type stops room setup with an exception.
                throw new System.ApplicationException("Invalid music player: " + GameManager.State.Jack.CurrentPlayer);
        }
    }

    private MusicRoomObjectSet CreateObjectSet(string path)
    {
        MusicRoomObjectSet template = Resources.Load<MusicRoomObjectSet>(path);
        MusicRoomObjectSet instance = Instantiate(template);
        // After reparenting, scale and position are reset so the set sits at the root's origin at
        // unit scale.
        instance.transform.SetParent(ObjectSetRoot);
        instance.transform.localScale = Vector3.one;
        instance.transform.localPosition = Vector3.zero;
        instance.gameObject.SetActive(true);
        return instance;
    }

    private void OnEnable()
    {
        GoToMapButton.interactable = true;
        MainCanvas.enabled = true;
    }

    private void Start()
    {
        WindowsCanvas.enabled = true;
    }

    protected override void Update()
    {
        base.Update();
        // Re-enables WindowsCanvas on every frame this runs, so the disabling in OnClose holds
        // only while Update is not called.
        WindowsCanvas.enabled = true;
    }

    private IEnumerator OnVinylSelectedCoroutine(Vinyl selectedVinyl)
    {
        // Waits one second before the music starts and one more before the fade-out that closes
        // the room.
        yield return new WaitForSeconds(1f);
        MusicManager.Instance.PlayMusic(selectedVinyl);
        yield return new WaitForSeconds(1f);
        ScreenFade.FadeOut(() =>
       {
           currentObjects.Shelf.PutBack();
           Close();
       });
    }
}
