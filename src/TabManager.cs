/*
 * Switches between an ordered set of tabs with the "Next" and "Previous" buttons, stopping at
 * either end without wrapping and playing a sound on each change. Awake activates and initializes
 * every tab, so each button listener exists even for pages that start hidden. Each enable returns
 * to the first tab. Input is read only while HasFocus holds.
 */
using UnityEngine;

public class TabManager : MonoBehaviour
{
    [SerializeField] private UITab[] Tabs;
    [SerializeField] private AudioSource ChangeTabSound;

    private BaseWindow window;
    private int index;


    public void GoToNextTab()
    {
        if (index >= Tabs.Length - 1)
            return;
        index++;
        SelectCurrentTab();
        ChangeTabSound.Play();
    }

    public void GoToPreviousTab()
    {
        if (index <= 0)
            return;
        index--;
        SelectCurrentTab();
        ChangeTabSound.Play();
    }

    private void Awake()
    {
        foreach (UITab tab in Tabs)
        {
            tab.gameObject.SetActive(true);
            tab.Initialize();
        }
        window = GetComponent<BaseWindow>();
        if (window == null)
            window = GetComponentInParent<BaseWindow>();
    }

    private void OnEnable()
    {
        index = 0;
        SelectCurrentTab();
    }

    private void Update()
    {
        if (!HasFocus)
            return;
        if (InputManager.GetButtonDown("Next"))
        {
            GoToNextTab();
        }
        else if (InputManager.GetButtonDown("Previous"))
        {
            GoToPreviousTab();
        }
    }

    private void SelectCurrentTab()
    {
        // ActivateTab hides the sibling tabs itself, so no other tab needs to be touched here.
        Tabs[index].ActivateTab();
    }

    /// <summary>
    /// The property returns false while a just-closed window is still closing or any object holds
    /// exclusive focus. Otherwise it follows the owning window's focus and open state, or, when no
    /// window owns this object, it is true only while no window is open.
    /// </summary>
    private bool HasFocus
    {
        get
        {
            if (WindowManager.LastTopMost != null && !WindowManager.LastTopMost.CompletelyClosed)
                return false;
            if (InputManager.ExclusiveFocusHolder != null)
                return false;
            if (window != null)
                return window.HasFocus && window.CompletelyOpen;
            else
                return !WindowManager.AnyWindowOpen;
        }
    }
}
