/*
 * Fills the case texture, the tape, and the title, artist and description labels from the vinyl,
 * after the base class stores the vinyl and click callback. The base OnEnable calls this override
 * again when a vinyl is already set.
 */
using System;
using UnityEngine;

public class CassetteCoverWindowItem : BaseCoverWindowItem
{
    [SerializeField] private MeshRenderer CoverMesh;
    [SerializeField] private CassetteTape Cassette;

    [SerializeField] private TMPro.TextMeshPro Title;
    [SerializeField] private TMPro.TextMeshPro Artist;
    [SerializeField] private TMPro.TextMeshPro Description;

    public override void Initialize(Vinyl vinyl, Action clickCallback)
    {
        base.Initialize(vinyl, clickCallback);
        CoverMesh.material.mainTexture = vinyl.CoverImage.texture;
        Cassette.Initialize(vinyl);
        Title.text = vinyl.Title;
        Artist.text = vinyl.Artist;
        Description.text = vinyl.Description;
    }
}
