/*
 * Vinyl shelf cover that sets its image from the vinyl's Id before running the shared base
 * initialization.
 */
using UnityEngine;
using UnityEngine.UI;

public class VinylCoverOnShelf : BaseCoverOnShelf
{
    [SerializeField]
    private Image CoverImage;

    public override void Initialize(Vinyl vinyl, bool isNew, int index, MusicShelf shelf)
    {
        CoverImage.sprite = VinylDatabase.GetCoverImage(vinyl.Id);
        base.Initialize(vinyl, isNew, index, shelf);
    }
}
