/*
 * Runs story scenes as a full-screen overlay from one lazily created instance. PlayScene takes
 * exclusive input focus, fades out, then activates the player, hides other canvases and starts an
 * async load of the scene prefab; Update instantiates the prefab once loading is done. When the
 * scene reports finished, Update fades out, tears everything down, restores the canvases and
 * cursor, and passes the choice result to the caller's callback once. Skip, SkipLine, Pause and
 * Resume reach the current scene only while it is playing and not showing a choice.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityStandardAssets.ImageEffects;
using UnityEngine.SceneManagement;
using Random = UnityEngine.Random;

public class StoryScenePlayer : MonoBehaviour
{
    [SerializeField] SkipButton SkipButton;
    [SerializeField] StoryPauseButton PauseButton;
    [SerializeField] EyesImageEffect EyeEffect;
    [SerializeField] UnityStandardAssets.ImageEffects.BlurOptimized BlurEffect;
    static float blurAmount = 0f;
    /// <summary>
    /// The setter does nothing until an instance exists. Example: 0.25 gives a blur size of 0.75
    /// and a blend of 0.5, and blend reaches 1 at 0.5; the effect is on only for positive amounts
    /// at FX quality 1 or higher.
    /// </summary>
    public static float BlurAmount
    {
        get
        {
            return blurAmount;
        }
        set
        {
            if (instance == null)
                return;
            
            blurAmount = value;
            instance.BlurEffect.blurSize = blurAmount * 3f;
            instance.BlurEffect.blend = Mathf.Clamp01(blurAmount * 2f);
            instance.BlurEffect.enabled = blurAmount > 0f && GameSettings.Current.FXQuality >= 1;
        }
    }

    static float eyeOpenAmount = 0f;
    /// <summary>
    /// Also ignored before an instance exists; the value goes straight to the eye effect.
    /// </summary>
    public static float EyeOpenAmount
    {
        get
        {
            return eyeOpenAmount;
        }
        set
        {
            if (instance == null)
                return;
            
            eyeOpenAmount = value;
            instance.EyeEffect.EyeOpenAmount = eyeOpenAmount;
        }
    }
    static StoryScenePlayer instance = null;
    public static bool IsPlaying { get; internal set; }
    
    /// <summary>
    /// Holds the canvases this player turned off, so only those are turned back on.
    /// </summary>
    List<Canvas> disabledCanvases = new List<Canvas>();
    /// <summary>
    /// Keeps the finish handling from running again on later frames while its fade is in progress.
    /// </summary>
    bool eventRaised;
    System.Action<int> callback;
    ResourceRequest request;
    string sceneId;
    StoryScene current;

    public void Skip()
    {
        if (current == null || current.IsFinished || current.IsShowingChoice)
            return;
        
        current.Stop(() => { });
    }

    public void SkipLine()
    {
        if (current == null || current.IsFinished || current.IsShowingChoice)
            return;
        
        current.SkipLine();
    }
    
    public void Pause()
    {
        if (current == null || current.IsFinished || current.IsShowingChoice)
            return;

        current.Pause();
        SkipButton.Disable();
    }

    public void Resume()
    {
        if (current == null || current.IsFinished || current.IsShowingChoice)
            return;
        
        current.Resume();
        SkipButton.Enable();
    }
    
    public void LoadLevel(string levelName)
    {
        var operation = SceneManager.LoadSceneAsync(levelName);
        // Activation waits for the fade-out to finish, so the new level appears only once the
        // screen is dark.
        operation.allowSceneActivation = false;

        ScreenFade.FadeOut(() =>
        {
            operation.allowSceneActivation = true;
        });
    }

    static System.Action adt;
    public static void PlayScene(string sceneId, System.Action<int> callback)
    {
        IsPlaying = true;
        // Created once from Resources and kept inactive until the fade-out completes; later calls
        // reuse it.
        if (instance == null)
        {
            var prefab = Resources.Load<StoryScenePlayer>("Prefabs/StoryScenePlayer");
            instance = Instantiate(prefab.gameObject).GetComponent<StoryScenePlayer>();
            instance.gameObject.SetActive(false);
        }
        
        if (EventSystem.current != null)
            EventSystem.current.SetSelectedGameObject(null);
        
        // Any previous focus holder is released before the player takes exclusive focus.
        if (InputManager.ExclusiveFocusHolder != null)
            InputManager.ReleaseExclusiveFocus();

        InputManager.GetExclusiveFocus(instance.gameObject);
        CustomCursor.FadeOut();
        
        ScreenFade.FadeOut(()=> {
            instance.gameObject.SetActive(true);
            instance.DisableOtherCanvases();
            instance.LoadAndPlayScene(sceneId, callback);
        });

    }
    
    void Update()
    {
        // While a load is pending nothing else runs; once it is done the loaded prefab is
        // instantiated, and a missing prefab only logs an error.
        if (request != null)
        {
            if (request.isDone)
            {
                PlayScene(request.asset as StoryScene);
                request = null;
            }
            return;
        }

        // The skip and pause buttons are disabled on every frame a choice is showing.
        if (current != null && current.IsShowingChoice)
        {
            SkipButton.Disable();
            PauseButton.Disable();
        }

        if (!eventRaised && current != null && current.IsFinished)
        {
            eventRaised = true;
            ScreenFade.FadeOut(() =>
            {
                InputManager.ReleaseExclusiveFocus();

                var result = current.ChoiceResult;

                IsPlaying = false;

                gameObject.SetActive(false);
                Destroy(current.gameObject);
                current = null;
                
                EnableOtherCanvases();
                CustomCursor.FadeIn();

                // The field is cleared before the call, so a callback that starts another scene
                // keeps its new callback.
                var pendingCallback = callback;
                if (pendingCallback != null)
                {
                    callback = null;
                    pendingCallback.Invoke(result);
                }
            });
        }
    }

    void LoadAndPlayScene(string sceneId, System.Action<int> callback)
    {
        this.callback = callback;
        eventRaised = false;
        this.sceneId = sceneId;
        request = Resources.LoadAsync<StoryScene>(string.Format("StoryScenes/{0}", sceneId));
    }

    void PlayScene(StoryScene template)
    {
        if (template == null)
        {
            Debug.LogError("Could not find a scene by the ID: " + sceneId);
            return;
        }
        
        current = Instantiate(template);
        current.transform.SetParent(this.transform);
        current.transform.localScale = Vector3.one;
        current.transform.localPosition = Vector3.zero;
        // As the first sibling, the scene draws beneath the player's buttons.
        current.transform.SetAsFirstSibling();
        current.gameObject.SetActive(true);
        
        current.Play();
        
        ScreenFade.FadeIn(null);
        SkipButton.Enable();
        PauseButton.Enable();
    }

    private void DisableOtherCanvases()
    {
        var ownCanvas = GetComponentInParent<Canvas>();
        var canvases = FindObjectsOfType<Canvas>();
        foreach (var canvas in canvases)
        {
            // Skips the player's own canvas, canvases already disabled and those tagged
            // VisibleOnFullscreen, so EnableOtherCanvases never turns on one that was off before.
            if (canvas == ownCanvas || !canvas.enabled || canvas.CompareTag("VisibleOnFullscreen"))
                continue;
            
            canvas.enabled = false;
            disabledCanvases.Add(canvas);
        }
    }

    private void EnableOtherCanvases()
    {
        foreach (var canvas in disabledCanvases)
        {
            canvas.enabled = true;
        }
        
        disabledCanvases.Clear();
    }
}
