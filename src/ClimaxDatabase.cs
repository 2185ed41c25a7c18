/*
 * Holds climax events, each tied to an assault plan, a location, a day, a start time, a duration
 * and a detective count. The plan is not a column: it is derived from the number in the row id.
 * GetItemsForDay filters the events by day and plan. The portrait helpers map an id to a "Climax/"
 * resource path and load it through MyResourceManager. Instance loads the asset once and caches
 * it.
 */
using LitJson;
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A database of Climax objects.
/// </summary>
public class ClimaxDatabase : BaseDatabase<ClimaxDatabase, ClimaxData>
{
	#region Private Fields

	private const string AssetName = "Data/ClimaxDatabase";
	private const string MenuName = "This is the Police/Data/Climax Database...";

	private static ClimaxDatabase instance;

	#endregion

	#region Public Methods

	/// <summary>
	/// Gets the climax item for day and plan.
	/// </summary>
	public List<ClimaxData> GetItemsForDay(int day, AssaultPlans plan)
	{
		var result = new List<ClimaxData>();
		
		foreach (var item in Items)
		{
			// Unlike the other day filters, this one matches on the plan instead of a minimum
			// start hour.
			if (item.Day == day && item.Plan == plan)
			{
				result.Add(item);
			}
		}
		
		return result;
	}

	/// <summary>
	/// Gets a unit portrait from the resources folder.
	/// </summary>
	public static string GetPortraitPath(string id)
	{
		// Example: id "C7" maps to "Climax/C7".
		return "Climax/" + id;
	}

	/// <summary>
	/// Gets a climax portrait, either from the resource folder, or in the content folder.
	/// </summary>
	public static Sprite GetPortrait(string id)
	{
		string resourcePath = GetPortraitPath(id);
		return MyResourceManager.LoadSprite(resourcePath);
	}

	#endregion

	#region Public Properties

	/// <summary>
	/// Gets the instance for the database.
	/// </summary>
	public static ClimaxDatabase Instance
	{
		get
		{
			if (instance == null)
			{
				// Loaded from Resources on first use, or created empty when no such asset exists.
				instance = DataAssetManager.LoadOrCreateDataAsset<ClimaxDatabase>(AssetName);
			}
			
			return instance;
		}
	}

	#endregion
}

/// <summary>
/// Represents a single Climax data entry.
/// </summary>
[System.Serializable]
public class ClimaxData : BaseData
{
	#region Public Fields

	/// <summary>
	/// The plan for this climax item.
	/// </summary>
	public AssaultPlans Plan;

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
	/// The detective level of the investigation.
	/// </summary>
	public int NumDetectives;

	#endregion

	#region BaseData implementation

	/// <summary>
	/// Loads it internals from the json data.
	/// </summary>
	protected override void LoadFromJson(JsonData data)
	{
		// We determine the plan from the numeric id.
		int id = int.Parse(Id.Replace("CLIMAX", string.Empty));
		// Example: "CLIMAX1005" gives 1005 and "CLIMAX12" gives 12. An id that does not reduce to
		// an integer makes int.Parse throw, and Load logs it. An id of 0 leaves every field at its
		// default.
		if (id == 0)
		{
			Debug.LogError("Invalid ID for climax item: " + Id);
			return;
		}

		// Ids below 1000 belong to SlaughterHouse, and ids of 1000 and above belong to CityHall.
		Plan = (id < 1000) ? AssaultPlans.SlaughterHouse : AssaultPlans.CityHall;

		TryGetCleanedUpId(data, "location", out LocationId);
		data.TryGetValue("day", out Day);
		TryParseTime(data, "time", out Time);
		data.TryGetValue("duration", out Duration);
		// The "detectives" column fills NumDetectives.
		data.TryGetValue("detectives", out NumDetectives);
	}

	#endregion
}
