/*
 * Holds church events loaded from sheet rows, each with a location, day, start time, duration, cop
 * count and money amount. Instance loads the asset once and caches it. GetItemsForDay returns the
 * events of one day that start at or after a given hour. ChurchData reads its columns through the
 * BaseData helpers.
 */
using LitJson;
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A database of ChurchData objects.
/// </summary>
public class ChurchDatabase : BaseDatabase<ChurchDatabase, ChurchData>
{
	#region Private Fields

	private const string AssetName = "Data/ChurchDatabase";
	private const string MenuName = "This is the Police/Data/Church Database...";

	/// <summary>
	/// Set on the first access to Instance and reused afterwards.
	/// </summary>
	private static ChurchDatabase instance;

	#endregion

	#region Public Methods

	/// <summary>
	/// Gets items for a certain day.
	/// </summary>
	internal List<ChurchData> GetItemsForDay(int day, float startingHour)
	{
		var result = new List<ChurchData>();
		
		// Example: day 1 with startingHour 9 keeps an item at day 1, time 9, and drops one at day
		// 1, time 8.5 or on day 2.
		foreach (var item in Items)
		{
			// The item matches if the days are the same and if the time is after the starting hour.
			if (item.Day == day && item.Time >= startingHour)
			{
				result.Add(item);
			}
		}
		
		return result;
	}

	#endregion

	#region Public Properties

	/// <summary>
	/// Gets the instance of the database.
	/// </summary>
	public static ChurchDatabase Instance
	{
		get
		{
			if (instance == null)
			{
				// Loaded from Resources on first use, or created empty when no such asset exists.
				instance = DataAssetManager.LoadOrCreateDataAsset<ChurchDatabase>(AssetName);
			}
		
			return instance;
		}
	}

	#endregion
}


/// <summary>
/// Represents a single church data entry.
/// </summary>
[System.Serializable]
public class ChurchData : BaseData
{
	#region Public Fields

	/// <summary>
	/// The id of the location.
	/// </summary>
	public string LocationId;

	/// <summary>
	/// The day of the event.
	/// </summary>
	public int Day;

	/// <summary>
	/// The time of day of the event.
	/// </summary>
	public float Time;

	/// <summary>
	/// The duration of the event (in hours).
	/// </summary>
	public float Duration;

	/// <summary>
	/// The number of cops that the event contains.
	/// </summary>
	public int NumCops;

	/// <summary>
	/// The amount of money spent to save the church.
	/// </summary>
	public int Money;

	#endregion

	#region BaseData implementation

	/// <summary>
	/// Loads it internals from the json data.
	/// </summary>
	protected override void LoadFromJson(JsonData data)
	{
		// Keeps only the part of the location cell before the first colon, trimmed.
		TryGetCleanedUpId(data, "location", out LocationId);
		data.TryGetValue("day", out Day);
		// Early-morning times are stored above 24 so they follow the same day's evening.
		TryParseTime(data, "time", out Time);
		data.TryGetValue("duration", out Duration);
		data.TryGetValue("num_cops", out NumCops);
		data.TryGetValue("money", out Money);
	}

	#endregion
}
