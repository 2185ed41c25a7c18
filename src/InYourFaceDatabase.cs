/*
 * Lazily loaded mission table; each mission's SVG image is loaded from "InYourFace/" plus its id.
 */
using SVGImporter;
using UnityEngine;
using LitJson;

public class InYourFaceDatabase : BaseDatabase<InYourFaceDatabase, InYourFaceData>
{
	const string AssetName = "Data/InYourFaceDatabase";
	
	const string MenuName = "This is the Police/Data/InYourFace Database...";

	static InYourFaceDatabase instance;

	public static string GetImagePath(string id)
	{
		return "InYourFace/" + id;
	}

	public static SVGAsset GetImage(string id)
	{
		return Resources.Load<SVGAsset>(GetImagePath(id));
	}

	/// <summary>
	/// A linear scan that returns the first row for the day, so later rows with the same day are
	/// never returned; returns null when the day has none.
	/// </summary>
	public InYourFaceData GetMissionOfTheDay(int day)
	{
		for (int i = 0; i < Items.Length; ++i)
		{
			if (Items[i].Day == day)
			{
				return Items[i];
			}
		}
		return null;
	}

	public static InYourFaceDatabase Instance
	{
		get
		{
			if (instance == null)
			{
				instance = DataAssetManager.LoadOrCreateDataAsset<InYourFaceDatabase>(AssetName);
			}
			return instance;
		}
	}
}
