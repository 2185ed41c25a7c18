/*
 * Lazily loaded table of interrogation rows, queried by gang id.
 */
using SVGImporter;
using System.Collections.Generic;
using UnityEngine;


public class GangInterrogationDatabase : BaseDatabase<GangInterrogationDatabase, GangInterrogationData>
{
	const string AssetName = "Data/GangInterrogationDatabase";

	const string MenuName = "This is the Police/Data/Gang Interrogation Database...";

	static GangInterrogationDatabase instance;

	/// <summary>
	/// Uses exact string comparison and stops at the first matching row.
	/// </summary>
	public bool GangHasInterrogation(string gangId)
	{
		foreach (GangInterrogationData data in Items)
		{
			if (data.GangId == gangId)
			{
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// Returns a new list of every row for the gang in item order, or an empty list when there are
	/// none.
	/// </summary>
	public List<GangInterrogationData> GetGangInterrogation(string gangId)
	{
		List<GangInterrogationData> ret = new List<GangInterrogationData>();
		foreach (GangInterrogationData data in Items)
		{
			if (data.GangId == gangId)
			{
				ret.Add(data);
			}
		}
		return ret;
	}

	public static GangInterrogationDatabase Instance
	{
		get
		{
			if (instance == null)
			{
				instance = DataAssetManager.LoadOrCreateDataAsset<GangInterrogationDatabase>(AssetName);
			}
			return instance;
		}
	}
}
