using UnityEngine;

/// <summary>
/// The glasses shop's purchase window, opened by BuyingGlassesScreen with the index of the pair
/// picked from the heads list. The heads list stays locked, so the only way out is buying, which
/// ends the shopping day.
/// </summary>
public class BuyGlassesWindow : BaseWindow
{
    [SerializeField]
    GlassesItem[] Glasses;

    bool bought;

    /// <summary>
    /// Puts the picked pair in the centre, the pairs before it on the left and those after it on
    /// the right, and opens the window.
    /// </summary>
    public void Show(int index)
    {
        for (int i = 0; i < Glasses.Length; i++)
        {
            if (i < index)
                Glasses[i].Location = GlassesLocation.Left;
            else if (i == index)
                Glasses[i].Location = GlassesLocation.Center;
            else
                Glasses[i].Location = GlassesLocation.Right;
        }

        Open();
    }

    /// <summary>
    /// Button: closes the window and goes on to the next day, as the other days away from the
    /// office end.
    /// </summary>
    public void Buy()
    {
        if (bought)
            return;

        bought = true;
        Close(() => GameLevelManager.LoadLevel("DayStart", true, null));
    }
}
