/*
 * Shows a pause overlay through the Animator "IsVisible" flag when a configured input action is
 * pressed. It hides the overlay again on any button press once it has been visible for more than
 * half a second. Pause and Resume raise the serialized events, so listeners do the actual pausing.
 * Enable and Disable gate all polling and reset the overlay to hidden.
 */
using UnityEngine;
using UnityEngine.Events;

public class StoryPauseButton : MonoBehaviour
{
    [SerializeField]
    private UnityEvent OnPause;
    
    [SerializeField]
    private UnityEvent OnResume;

    [SerializeField]
    private InputActions[] Actions = new [] { InputActions.Menu };
    private Animator animator;
    private bool isEnabled = true;
    private bool isVisible;
    /// <summary>
    /// Counts unscaled seconds since the overlay appeared, so it keeps running while Time.timeScale
    /// is 0.
    /// </summary>
    private float visibleTime;

    public void Enable()
    {
        isEnabled = true;
        isVisible = false;
        animator.SetBool(IsVisibleHash, false);
    }
    
    public void Disable()
    {
        isEnabled = false;
        isVisible = false;
        animator.SetBool(IsVisibleHash, false);
    }
    
    /// <summary>
    /// Field initializers run before Awake, so the hash is ready when Awake and Enable first drive
    /// the Animator.
    /// </summary>
    private int IsVisibleHash = Animator.StringToHash("IsVisible");
    private void Awake() 
    {
        animator = GetComponent<Animator>();
        isEnabled = true;
        isVisible = false;
        animator.SetBool(IsVisibleHash, false);
    }
    
    private void Update()
    {
        if (!isEnabled)
            return;
        
        if (isVisible)
        {
            visibleTime += Time.unscaledDeltaTime;
            // The half-second guard stops the press that opened the overlay, or one right after
            // it, from closing it at once.
            if (visibleTime > 0.5f && InputManager.AnyButtonDown)
            {
                Resume();
            }
        }
        else if (IsPressed)
        {
            Pause();
        }
    }

    private void Pause()
    {
        visibleTime = 0f;
        isVisible = true;
        animator.SetBool(IsVisibleHash, true);
        OnPause.Invoke();
    }

    private void Resume()
    {
        visibleTime = 0f;
        isVisible = false;
        animator.SetBool(IsVisibleHash, false);
        OnResume.Invoke();
    }

    /// <summary>
    /// Pauses whenever the application is paused or resumed while the button is enabled, since the
    /// flag is ignored; the player then has to press a button to resume.
    /// </summary>
    private void OnApplicationPause(bool pause)
    {
        if (isEnabled)
            Pause();
    }

    private bool IsPressed
    {
        get
        {
            // Returns true on the first action pressed this frame; an empty array never pauses.
            for (int i = 0; i < Actions.Length; i++)
            {
                if (InputManager.GetButtonDown(Actions[i].GetName()))
                    return true;
            }
            return false;
        }
    }
}
