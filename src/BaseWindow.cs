/*
 * Animated UI window whose opening and closing run through an Animator bool and count as finished
 * only when the animator settles in its visible or hidden state. Open and Close set the bool,
 * notify WindowManager and start a coroutine that polls the animator each frame. When the target
 * state is reached, the end handler raises the virtual hooks and events, and full-screen windows
 * hand off to WindowManager. CompletelyOpen and CompletelyClosed report whether the last animation
 * has finished. A single close callback is held until the hidden state is reached.
 */
using System.Collections;
using UnityEngine;

[RequireComponent(typeof(Animator))]
[RequireComponent(typeof(CanvasGroup))]
public class BaseWindow : MonoBehaviour
{
    [SerializeField]
    private bool stopsTime;

    [SerializeField]
    private bool IsFullScreen;

    [SerializeField]
    private WindowsLayers layer;

    [SerializeField]
    private GameObject WindowContent;

    [SerializeField]
    private Animator Animator;

    [SerializeField]
    private CanvasGroup CanvasGroup;

    [SerializeField]
    private RectTransform rectTransform;

    [SerializeField]
    private bool InitiallyClosed = true;

    [SerializeField]
    private bool isCentered = true;

    public bool StopsTime { get { return stopsTime; } }
    public WindowsLayers Layer { get { return layer; } }
    public bool IsCentered { get { return isCentered; } }
    public RectTransform RectTransform { get { return rectTransform; } }

    public bool IsOpen { get { return gameObject.activeInHierarchy; } }
    public bool IsFullScreenWindow { get { return IsFullScreen; } }
    public bool HasFocus { get { return WindowManager.TopMostWindow == this; } }

    public bool CompletelyOpen { get; private set; }
    public bool CompletelyClosed { get; private set; }

    private System.Action closeCallback;
    private Coroutine closeRoutine;

    public event WindowEvent OnOpenEvent;
    public event WindowEvent OnCloseEvent;

    /// <summary>
    /// These names must match the animator's state names on layer 0, since the polling coroutines
    /// compare against them.
    /// </summary>
    private static string VisibleWindowStateName = "WindowVisible";
    private static string HiddenWindowStateName = "WindowHidden";
    private static int isVisibleHandle = Animator.StringToHash("IsVisible");

    [ContextMenu("Open")]
    public virtual void Open()
    {
        // Both flags stay false until an animation ends, so reopening a window that is closing
        // also clears CompletelyClosed.
        CompletelyOpen = false;
        CompletelyClosed = false;
        gameObject.SetActive(true);

        if (WindowContent != null)
        {
            WindowContent.SetActive(true);
        }

        if (transform.parent != null)
        {
            // Moving to the last sibling makes the window draw above the other windows under the
            // same parent.
            transform.SetAsLastSibling();
        }

        if (UnityEngine.EventSystems.EventSystem.current != null)
        {
            UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(null);
        }

        // Stopping a pending close keeps a reopen during the hide animation from later
        // deactivating the window and firing close events.
        if (closeRoutine != null)
        {
            StopCoroutine(closeRoutine);
            closeRoutine = null;
        }

        Animator.SetBool(isVisibleHandle, true);
        WindowManager.OnWindowOpened(this);
        StartCoroutine(RaiseWindowOpenedEvent());
    }

    /// <summary>
    /// Opens the window and stores callback to run once a later close animation has fully ended.
    /// </summary>
    public void OpenWithCallback(System.Action callback)
    {
        closeCallback = callback;
        CompletelyOpen = false;
        Open();
    }

    public virtual void Close()
    {
        // A window that is already inactive is left alone, so repeated Close calls don't rerun the
        // hooks or the WindowManager notification.
        if (!gameObject.activeSelf)
            return;

        CompletelyOpen = false;
        Animator.SetBool(isVisibleHandle, false);
        // Full-screen windows restore the other canvases as soon as closing starts, while hiding
        // them waits until the open animation has finished.
        TurnOtherCanvasesBackOn();
        WindowManager.OnWindowClosed(this);
        closeRoutine = StartCoroutine(RaiseWindowClosedEvent(false));
    }

    public void Close(System.Action callback)
    {
        CompletelyOpen = false;
        // An inactive window can't finish an animation, so the callback runs at once instead of
        // being stored.
        if (!gameObject.activeSelf)
        {
            callback();
            return;
        }

        closeCallback = callback;
        Close();
    }

    private IEnumerator RaiseWindowOpenedEvent()
    {
        bool isOpened = false;

        while (!isOpened)
        {
            // The state is read only outside transitions, so a state reported during a blend is
            // not taken as the end.
            if (!Animator.IsInTransition(0))
            {
                isOpened = Animator.GetCurrentAnimatorStateInfo(0).IsName(VisibleWindowStateName);
            }

            yield return 0;

            // The end handler runs one frame after the target state was seen, and then the loop
            // exits.
            if (isOpened)
            {
                OnOpenAnimationEnded();
            }
        }
    }

    private IEnumerator RaiseWindowClosedEvent(bool isFromStartup)
    {
        bool isClosed = false;

        while (!isClosed)
        {
            if (!Animator.IsInTransition(0))
            {
                isClosed = Animator.GetCurrentAnimatorStateInfo(0).IsName(HiddenWindowStateName);
            }

            yield return 0;

            if (isClosed)
            {
                OnCloseAnimationEnded(isFromStartup);
            }
        }
    }

    private void OnOpenAnimationEnded()
    {
        CompletelyOpen = true;
        OnOpen();

        if (OnOpenEvent != null)
        {
            OnOpenEvent();
        }

        TurnOtherCanvasesOff();
    }

    private void OnCloseAnimationEnded(bool isFromStartup)
    {
        CompletelyClosed = true;
        gameObject.SetActive(false);

        // After deactivation, scale goes back to one and alpha to zero, so the next open starts
        // hidden at normal size.
        transform.localScale = new Vector3(1, 1, 1);
        CanvasGroup.alpha = 0;

        // The startup close from Awake skips OnClose and OnCloseEvent but still runs any stored
        // callback.
        if (!isFromStartup)
        {
            OnClose();

            if (OnCloseEvent != null)
            {
                OnCloseEvent();
            }
        }

        if (closeCallback != null)
        {
            // The field is cleared before the call so the callback can reopen the window with a
            // new callback without having it erased.
            var temp = closeCallback;
            closeCallback = null;
            temp();
        }
    }

    /// <summary>
    /// Unity calls Reset in the editor when the component is added, filling in missing references.
    /// </summary>
    private void Reset()
    {
        FindNeededComponents();
    }

    protected virtual void Awake()
    {
        // With InitiallyClosed the window ends inactive with zero alpha and no close events;
        // otherwise Open reactivates it and plays the open animation.
        if (InitiallyClosed)
        {
            OnCloseAnimationEnded(true);
        }
        else
        {
            gameObject.SetActive(false);
            Open();
        }
    }

    /// <summary>
    /// Runs once the open animation has finished, before OnOpenEvent.
    /// </summary>
    protected virtual void OnOpen()
    {

    }

    /// <summary>
    /// Runs after the close animation has finished and the object is inactive, except during the
    /// startup close.
    /// </summary>
    protected virtual void OnClose()
    {

    }

    protected virtual void Update()
    {
        
    }

    private void TurnOtherCanvasesOff()
    {
        if (!IsFullScreen)
            return;

        WindowManager.OnFullScreenWindowOpened(this);
    }

    private void TurnOtherCanvasesBackOn()
    {
        if (!IsFullScreen)
            return;

        WindowManager.OnFullScreenWindowClosed(this);
    }

    [ContextMenu("Find Components")]
    public void FindNeededComponents()
    {
        // Only empty references are filled, so those set in the inspector are kept.
        if (Animator == null)
        {
            Animator = GetComponent<Animator>();
        }

        if (CanvasGroup == null)
        {
            CanvasGroup = GetComponent<CanvasGroup>();
        }

        if (rectTransform == null)
        {
            rectTransform = GetComponent<RectTransform>();
        }
    }
}
