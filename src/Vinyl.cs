/*
 * Wraps a VinylData record and derives its display values. Text, cover art and music are looked up
 * by the record's Id, and prices are computed from the stored base price and a global preorder
 * discount. Purchase availability and ownership are read from the current GameManager state on
 * every access, so nothing is cached here.
 */
using UnityEngine;
using System;
using Object = UnityEngine.Object;

public class Vinyl
{
	private VinylData data;
	public Vinyl(VinylData data)
	{
		this.data = data;
	}
	
	public string Id
	{
		get { return data.Id; }
	}

	public string Title
	{
		// Localized text keys are built by appending a suffix to the Id, so each vinyl needs one
		// text entry per suffix.
		get { return TextDatabase.GetLocalizedText(Id + "_TITLE"); }
	}
		
	public string Artist
	{
		get { return TextDatabase.GetLocalizedText(Id + "_ARTIST"); }
	}
	
	public string Description
	{
		get { return TextDatabase.GetLocalizedText(Id + "_DESC"); }
	}

	public string Review
	{
		get { return TextDatabase.GetLocalizedText(Id + "_REVIEW"); }
	}

	public Sprite CoverImage
	{
		get { return VinylDatabase.GetCoverImage(Id); }
	}

	public Color VinylColor
	{
		get { return data.Color;}
	}

	public int FullPrice
	{
		get { return data.Price; }
	}

	/// <summary>
	/// Applies the catalog discount as a percentage and rounds, e.g. price 99 with discount 15
	/// gives 99 × 0.85 = 84.15, which becomes 84.
	/// </summary>
	public int PreorderPrice
	{
		get { return Mathf.RoundToInt(data.Price * ((100 - GameParametersDatabase.Instance.CatalogPreorderDiscount) / 100f)); }
	}

	/// <summary>
	/// Before the issue day the vinyl sells at the preorder price, and from that day on at the full
	/// price.
	/// </summary>
	public int CurrentPrice
	{
		get { return IsAvailableForPurchase ? FullPrice : PreorderPrice; }
	}

	public int IssueStart
	{
		get { return data.IssueStart; }
	}

	public int IssueEnd
	{
		get { return data.IssueEnd; }
	}

	public AudioClip Music
	{
		get { return VinylDatabase.GetMusic(Id); }
	}

	public int AvailableDay
	{
		get { return VinylCatalogDatabase.Instance.GetIssueDay(data.IssueStart); }
	}

	public DateTime AvailableDate
	{
		get { return VinylCatalogDatabase.Instance.GetIssueDate(data.IssueStart); }
	}

	/// <summary>
	/// True from the issue day onward, including that day itself.
	/// </summary>
	public bool IsAvailableForPurchase
	{
		get { return GameManager.State.Day >= AvailableDay; }
	}

	public bool IsUnlocked
	{
		get { return GameManager.State.Jack.VinylsIds.Contains(data.Id); }
	}

	public bool IsPreset
	{
		get { return data.Preset != MusicPreset.None; }
	}

	public bool IsPsycho
	{
		get { return data.IsPsycho; }
	}
}
