/*
 * Lets the F12 key fire the bug-report button as if it were clicked.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class BugReportButton : NoFocusButton
{
    public void Update()
    {
        if (Input.GetKeyDown("f12"))
        {
            Button.OnPointerClick(new PointerEventData(EventSystem.current));
        }
    }
}
