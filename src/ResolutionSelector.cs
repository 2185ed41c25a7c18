/*
 * Fills an options list with the display's supported resolutions as "width x height" text. It then
 * maps the selected index back to the matching entry of Screen.resolutions.
 */
using UnityEngine;

public class ResolutionSelector : MonoBehaviour
{
    [SerializeField]
    private OptionsList List;

    public Resolution SelectedResolution
    {
        // The index lines up with Screen.resolutions only because InitializeResolutions adds one
        // item per entry, in the same order.
        get { return Screen.resolutions[List.CurrentIndex]; }
    }

    public void InitializeResolutions()
    {
        List.Clear();
        for (int i = 0; i < Screen.resolutions.Length; i++)
        {
            Resolution resolution = Screen.resolutions[i];
            List.AddItem(resolution.width + "x" + resolution.height);
        }
    }

    public void SetResolution(int width, int height)
    {
       for (int i = 0; i < Screen.resolutions.Length; i++)
        {
            Resolution resolution = Screen.resolutions[i];
            if(resolution.width == Screen.width && resolution.height == Screen.height)
            {
                List.CurrentIndex = i;
                return;
            }
        }

        // If no entry matches the current screen size, the last entry in the list is selected.
        List.CurrentIndex = List.Count - 1;
    }
}
