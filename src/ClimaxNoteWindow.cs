/*
 * A base window with a Show entry point for a single climax note; Show sets no state.
 */
using UnityEngine;
using UnityEngine.UI;

public class ClimaxNoteWindow : BaseWindow
{
    public void Show(ClimaxNote note)
    {
        
    }
}
