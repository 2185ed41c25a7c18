/*
 * Lazily loaded asset of hearing rows; GetHearings returns a new list of every row whose EventId
 * matches exactly, in item order, or an empty list when none do.
 */
using System.Collections.Generic;
using SVGImporter;
using UnityEngine;


public class HearingDatabase : BaseDatabase<HearingDatabase, HearingData>
{
	const string AssetName = "Data/HearingDatabase";

	const string MenuName = "This is the Police/Data/Hearing Database...";

	static HearingDatabase instance;

	public List<HearingData> GetHearings(string eventId)
	{
		List<HearingData> ret = new List<HearingData>();
		foreach (HearingData data in Items)
		{
			if (data.EventId == eventId)
			{
				ret.Add(data);
			}
		}
		return ret;
	}

	public static HearingDatabase Instance
	{
		get
		{
			if (instance == null)
			{
				instance = DataAssetManager.LoadOrCreateDataAsset<HearingDatabase>(AssetName);
			}
			return instance;
		}
	}
}
