/*
 * Fills a vinyl's list item with its cover, title, artist, description and disc colour, after
 * passing the vinyl and click callback to the base class.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class VinylCoverWindowItem : BaseCoverWindowItem
{
  [SerializeField] private Image CoverImage;
  [SerializeField] private Image VinylImage;
  [SerializeField] private Image BackImage;
  [SerializeField] private TextMeshProUGUI Title;
  [SerializeField] private TextMeshProUGUI Artist;
  [SerializeField] private TextMeshProUGUI VinylTitle;
  [SerializeField] private TextMeshProUGUI VinylArtist;
  [SerializeField] private TextMeshProUGUI Description;

  public override void Initialize(Vinyl vinyl, Action clickCallback)
  {
    base.Initialize(vinyl, clickCallback);

    VinylImage.color = vinyl.VinylColor;
    CoverImage.sprite = vinyl.CoverImage;
    // The same cover image is used for the front and the back.
    BackImage.sprite = vinyl.CoverImage;
    Title.text = vinyl.Title;
    VinylTitle.text = vinyl.Title;
    Artist.text = vinyl.Artist;
    VinylArtist.text = vinyl.Artist;
    Description.text = vinyl.Description;

    // Make sure the text on the vinyl is legible.
    if (vinyl.VinylColor.grayscale < 0.5f)
    {
      // A grayscale below 0.5 counts as a dark disc, so e.g. 0.3 gets white label text; 0.5 or
      // more gets black.
      VinylTitle.color = Color.white;
      VinylArtist.color = Color.white;
    }
    else
    {
      VinylTitle.color = Color.black;
      VinylArtist.color = Color.black;
    }
  }
}
