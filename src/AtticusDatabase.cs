/*
 * Holds atticus events loaded from sheet rows; each event has a location, day, start time,
 * duration, cop count and money amount. The database is a singleton asset loaded on first access.
 * GetItemsForDay filters its items by day and by a minimum start hour. AtticusData fills its
 * fields from a JSON row through the helpers in BaseData.
 */
using LitJson;
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A database of AtticusData objects.
/// </summary>
public class AtticusDatabase : BaseDatabase<AtticusDatabase, AtticusData>
{
	#region Private Fields

	private const string AssetName = "Data/AtticusDatabase";
	private const string MenuName = "This is the Police/Data/Atticus Database...";

	/// <summary>
	/// Set on the first access to Instance and reused afterwards.
	/// </summary>
	private static AtticusDatabase instance;

	#endregion

	#region Public Methods

	/// <summary>
	/// Gets items for a certain day.
	/// </summary>
	internal List<AtticusData> GetItemsForDay(int day, float startingHour)
	{
		var result = new List<AtticusData>();
		
		// Example: day 2 with startingHour 20 keeps an item on day 2 whose time is stored as 25.5,
		// but not one on day 2 at 19.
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
	public static AtticusDatabase Instance
	{
		get
		{
			if (instance == null)
			{
				// Loaded from Resources on first use, or created empty when no such asset exists.
				instance = DataAssetManager.LoadOrCreateDataAsset<AtticusDatabase>(AssetName);
			}
		
			return instance;
		}
	}

	#endregion
}


/// <summary>
/// Represents a single atticus data entry.
/// </summary>
[System.Serializable]
public class AtticusData : BaseData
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
	/// The amount of money spent to save the atticus.
	/// </summary>
	public int Money;

	#endregion

	#region BaseData implementation

	/// <summary>
	/// Loads it internals from the json data.
	/// </summary>
	protected override void LoadFromJson(JsonData data)
	{
		// The location cell is cut at its first colon and trimmed by CleanupId.
		TryGetCleanedUpId(data, "location", out LocationId);
		data.TryGetValue("day", out Day);
		// The clock string becomes fractional hours, with early-morning times pushed past 24 by
		// ParseTime.
		TryParseTime(data, "time", out Time);
		data.TryGetValue("duration", out Duration);
		data.TryGetValue("num_cops", out NumCops);
		data.TryGetValue("money", out Money);
	}

	#endregion
}
