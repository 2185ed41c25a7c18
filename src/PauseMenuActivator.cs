/*
 * Opens the pause menu in gameplay scenes. It opens on a Menu press, on a Cancel press unless the
 * top window stops time, when a built player loses focus or is paused, and when
 * OnGameOverlayActivated is called. Every route first checks CanShowPauseMenu, which needs a pause
 * menu that exists and is closed, no exclusive input holder, a scene other than Startup, MainMenu
 * or Credits, and no start car animation. If no pause menu exists at load time, one is created
 * from a Resources prefab.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Rewired;

public class PauseMenuActivator : MonoBehaviour
{
    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so the static overlay callback reaches the live
    /// component or does nothing when there is none.
    /// </summary>
    private static PauseMenuActivator instance;

    private string sceneName;

    /// <summary>
    /// Runs once when the game loads. It creates the pause menu only if no instance exists yet and
    /// keeps that menu across scene loads.
    /// </summary>
    [RuntimeInitializeOnLoadMethod]
    private static void InitializePauseMenu()
    {
        if (BaseWindowSingleton<PauseMenu>.Instance != null)
        {
            return;
        }

        var prefab = Resources.Load<GameObject>("Prefabs/PauseMenu");
        var go = Instantiate(prefab);
        DontDestroyOnLoad(go);
        go.name = "PauseMenu";
    }

    public static void OnGameOverlayActivated()
    {
        if (instance == null)
        {
            return;
        }

        if (!instance.CanShowPauseMenu)
        {
            return;
        }

        if (!BaseWindowSingleton<PauseMenu>.Instance.IsOpen)
        {
            BaseWindowSingleton<PauseMenu>.Instance.Open();
        }
    }

    private void Update()
    {
        if (!CanShowPauseMenu)
        {
            return;
        }

        var showMenu = InputManager.GetButtonDown("Menu");
        var closeTopWindow = InputManager.GetButtonDown("Cancel");

        if (showMenu || closeTopWindow)
        {
            // Cancel does nothing here when the top open window stops time, but Menu still opens
            // the pause menu in that case.
            if (closeTopWindow &&
                WindowManager.AnyWindowOpen &&
                WindowManager.TopMostWindow != null &&
                WindowManager.TopMostWindow.StopsTime)
            {
                return;
            }

            BaseWindowSingleton<PauseMenu>.Instance.Open();
        }
    }

    private void Awake()
    {
        // The starting scene name is read here because sceneLoaded reports only scenes loaded
        // after the subscription.
        sceneName = SceneManager.GetActiveScene().name;
        SceneManager.sceneLoaded += SceneLoaded;

        instance = this;
    }
    private void OnDestroy()
    {
        SceneManager.sceneLoaded -= SceneLoaded;

        instance = null;
    }

    private void SceneLoaded(Scene scene, LoadSceneMode mode)
    {
        sceneName = scene.name;
    }

    // Система паузы.
    private bool appPaused;
    private bool hasFocus = true;
    private void OnApplicationFocus(bool focus)
    {
        // Focus and pause changes are ignored in the editor, so only built players pause this way.
        if (Application.isEditor)
        {
            return;
        }

        hasFocus = focus;
        PauseTheGameIfNeeded();
    }
    private void OnApplicationPause(bool pause)
    {
        if (Application.isEditor)
        {
            return;
        }

        appPaused = pause;
        PauseTheGameIfNeeded();
    }

    private bool CanShowPauseMenu
    {
        get
        {
            if (BaseWindowSingleton<PauseMenu>.Instance == null ||
                BaseWindowSingleton<PauseMenu>.Instance.IsOpen)
            {
                return false;
            }

            if (InputManager.ExclusiveFocusHolder != null)
            {
                return false;
            }

            // Scenes are compared by name, so renaming these scenes changes where pausing is
            // allowed.
            if (sceneName == "Startup" ||
                sceneName == "MainMenu" ||
                sceneName == "Credits")
            {
                return false;
            }

            if (StartCarAnimation.IsPlaying)
            {
                return false;
            }

            return true;
        }
    }
    private void PauseTheGameIfNeeded()
    {
        if (!CanShowPauseMenu)
        {
            return;
        }

        // Losing focus or an app pause opens the menu; regaining focus does not close it.
        var paused = !hasFocus || appPaused;
        if (paused)
        {
            BaseWindowSingleton<PauseMenu>.Instance.Open();
        }
    }
}
