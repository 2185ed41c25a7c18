/*
 * Tracks open windows in static state shared by every caller. The last window in the list is the
 * top-most, and the most recently closed one is kept as LastTopMost until it reports
 * CompletelyClosed. Each open or close recomputes whether any open window stops time, and once the
 * game is initialized it pushes that result to GameManager.IsPaused. A WindowManager object is
 * created on the first open or close, so that its Update can clear LastTopMost and set the blur
 * flags each frame.
 */
using UnityEngine;
using System.Collections.Generic;

public class WindowManager : MonoBehaviour
{
    public static BaseWindow TopMostWindow
    {
        get
        {
            if (openWindows.Count == 0)
                return null;
            return openWindows[openWindows.Count - 1];
        }
    }

    public static BaseWindow LastTopMost { get; private set; }

    /// <summary>
    /// A window that is still closing counts as open, so this stays true during its close.
    /// </summary>
    public static bool AnyWindowOpen { get { return openWindows.Count > 0 || LastTopMost != null; } }

    // True if a window that covers the entire screen is open.
    public static bool IsFullScreenWindowOpened { get; private set; }

    private static List<BaseWindow> openWindows = new List<BaseWindow>(10);
    private static List<Canvas> disabledCanvases = new List<Canvas>();
    private static GameObject instance;
    private static bool gamePaused;

    public static void OnWindowOpened(BaseWindow window)
    {
        Initialize();
        // A window already in the list is ignored and does not move to the top.
        if (!openWindows.Contains(window))
        {
            openWindows.Add(window);
            UpdateGamePause();
        }
    }

    public static void OnWindowClosed(BaseWindow window)
    {
        Initialize();
        // LastTopMost is set even if the window was never in the list.
        LastTopMost = window;
        openWindows.Remove(window);
        UpdateGamePause();
    }

    public static void OnFullScreenWindowOpened(BaseWindow window)
    {
        IsFullScreenWindowOpened = true;
        Canvas windowCanvas = window.GetComponentInParent<Canvas>();
        Canvas[] otherCanvases = FindObjectsOfType<Canvas>();
        foreach(Canvas canvas in otherCanvases)
        {
            if (canvas != windowCanvas && !canvas.CompareTag("VisibleOnFullscreen"))
            {
                canvas.enabled = false;
                // Only the canvases disabled here are recorded, so closing re-enables exactly
                // those.
                disabledCanvases.Add(canvas);
            }
        }
    }

    public static void OnFullScreenWindowClosed(BaseWindow window)
    {
        IsFullScreenWindowOpened = false;
        foreach (Canvas canvas in disabledCanvases)
        {
            canvas.enabled = true;
        }
        disabledCanvases.Clear();
    }

    private static void Initialize()
    {
        if (instance != null)
            return;
        instance = new GameObject(typeof(WindowManager).Name);
        instance.AddComponent<WindowManager>();
    }

    private void Awake()
    {
    }

    private void Update()
    {
        if (LastTopMost != null && LastTopMost.CompletelyClosed)
        {
            LastTopMost = null;
        }
        UpdateEffect();
    }

    private static void UpdateGamePause()
    {
        gamePaused = false;
        // Any single open window with StopsTime pauses the game.
        for (int i = 0; i < openWindows.Count; i++)
        {
            if (openWindows[i].StopsTime)
                gamePaused = true;
        }
        if (GameManager.GameInitialized)
            GameManager.IsPaused = gamePaused;
    }

    private void UpdateEffect()
    {
        // Blur the background while a window pauses the game.
        CameraBlurController.IsBlurred = gamePaused && !IsFullScreenWindowOpened;
        // The map is blurred only when the current state stops time, no window has paused the
        // game, no full-screen window is open and there are no pending calls.
        CameraBlurController.IsMapBlurred = GameManager.GameInitialized && GameManager.State.ShouldStopTime &&
            !GameManager.IsPaused && !IsFullScreenWindowOpened && !DayManager.Instance.HasPendingCalls;
    }

    public void OnDestroy()
    {
        // Clearing the static state lets a later instance start empty.
        LastTopMost = null;
        openWindows.Clear();
        IsFullScreenWindowOpened = false;
        disabledCanvases.Clear();
    }
}
