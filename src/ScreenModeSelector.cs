/*
 * Mirrors the current screen mode into a two-entry list, with index 1 for fullscreen and 0 for
 * windowed. The list is refreshed on Start and on every enable.
 */
using UnityEngine;

public class ScreenModeSelector : MonoBehaviour
{
    [SerializeField]
    private OptionsList List;
    public bool SelectedFullScreenMode
    {
        get { return (List.CurrentIndex == 1); }
    }

    void OnEnable()
    {
        SetCurrentMode();
    }
    void Start()
    {
        SetCurrentMode();
    }

    private void SetCurrentMode()
    {
        if (Screen.fullScreen)
        {
            List.CurrentIndex = 1;
        }
        else
        {
            List.CurrentIndex = 0;
        }
    }
}
