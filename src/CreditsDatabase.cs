/*
 * Holds credit lines. Each line has a display format parsed from the "type" column and text
 * normalised by CleanupText. Instance loads the asset once and caches it. Lookups come only from
 * the base class.
 */
using LitJson;
using System;
using UnityEngine;

/// <summary>
/// A database of CreditsData objects.
/// </summary>
public class CreditsDatabase : BaseDatabase<CreditsDatabase, CreditsData>
{
	#region Private Fields

	private const string AssetName = "Data/CreditsDatabase";
	private const string MenuName = "This is the Police/Data/Credits Database...";

	private static CreditsDatabase instance;

	#endregion

	#region Public Properties

	/// <summary>
	/// Gets the instance of the database.
	/// </summary>
	public static CreditsDatabase Instance
	{
		get
		{
			if (instance == null)
			{
				// Loaded from Resources on first use, or created empty when no such asset exists.
				instance = DataAssetManager.LoadOrCreateDataAsset<CreditsDatabase>(AssetName);
			}
		
			return instance;
		}
	}

	#endregion
}


/// <summary>
/// Represents a single credits data entry.
/// </summary>
[System.Serializable]
public class CreditsData : BaseData
{
	#region Public Fields

	/// <summary>
	/// Credits format.
	/// </summary>
	public CreditsFormats Format;

	/// <summary>
	/// The credits text.
	/// </summary>
	public string Text;

	#endregion

	#region BaseData implementation

	/// <summary>
	/// Loads it internals from the json data.
	/// </summary>
	protected override void LoadFromJson(JsonData data)
	{
		// The enum is read from the "type" column. An unknown name leaves Format as TryParse
		// outputs it.
		TryParseEnum<CreditsFormats>(data, "type", out Format);
		data.TryGetValue("text", out Text);
		// Straightens quotes, unifies dashes and ellipses, and trims the text.
		Text = CleanupText(Text);
	}

	#endregion
}
