/*
 * Adds the vinyl's cover art to the case and its colour to the cassette body, after the base shelf
 * setup.
 */
using UnityEngine;

public class CassetteCoverOnShelf : BaseCoverOnShelf
{
    [SerializeField] private MeshRenderer CoverImage;
    [SerializeField] private MeshRenderer CassetteBody;

    public override void Initialize(Vinyl vinyl, bool isNew, int index, MusicShelf shelf)
    {
        base.Initialize(vinyl, isNew, index, shelf);
        CoverImage.material.mainTexture = vinyl.CoverImage.texture;
        CassetteBody.material.color = vinyl.VinylColor;
    }
}
