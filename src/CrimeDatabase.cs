/*
 * Holds dispatch calls and crimes for each game day. CallData reads the fields common to any call:
 * location, day, time, up to eight scores and an optional political view. CrimeData adds the crime
 * type, the response requirements, the loot and several flags. CrimeDatabase filters crimes by day
 * and start hour and loads the in-progress and complete sounds for a crime type from Resources.
 * After import, it checks every crime's loot id against LootDatabase and its type against the
 * available dispatch sounds, logging problems but keeping the rows.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using LitJson;

/// <summary>
/// A database of CrimeData objects.
/// </summary>
public class CrimeDatabase : BaseDatabase<CrimeDatabase, CrimeData>
{
	#region Private Fields
	
	private const string AssetName = "Data/CrimeDatabase";
	private const string MenuName = "This is the Police/Data/Crime Database...";
	
	private static CrimeDatabase instance;
	
	#endregion

	#region Public Methods

	/// <summary>
	/// Gets items for a certain day.
	/// </summary>
	public List<CrimeData> GetItemsForDay(int day, float startingHour)
	{
		var result = new List<CrimeData>();
		
		// Uses the same day and start-hour rule as the other event databases, so crimes earlier
		// than startingHour are excluded.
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
	
	/// <summary>
	/// Gets the in progress sound for a certain crime type.
	/// </summary>
	public static AudioClip GetInProgressSound(string crimeType)
	{
		// Example: type "ROB" loads "Sounds/Calls/ROB InProgress". The result is null when no clip
		// exists at that path.
		return Resources.Load<AudioClip>(string.Format("Sounds/Calls/{0} InProgress", crimeType));
	}

	/// <summary>
	/// Gets the complete sound for a certain crime type.
	/// </summary>
	public static AudioClip GetCompleteSound(string crimeType)
	{
		// The path differs from the in-progress clip only in its " Complete" suffix.
		return Resources.Load<AudioClip>(string.Format("Sounds/Calls/{0} Complete", crimeType));
	}
	
	#endregion
	
	#region Public Properties
	
	/// <summary>
	/// Gets the instance of the database.
	/// </summary>
	public static CrimeDatabase Instance
	{
		get
		{
			if (instance == null)
			{
				// Loaded from Resources on first use, or created empty when no such asset exists.
				instance = DataAssetManager.LoadOrCreateDataAsset<CrimeDatabase>(AssetName);
			}
			
			return instance;
		}
	}
	
	#endregion

	/// <summary>
	/// Called through ISheetDataLoader.PostProcess once all tables are imported, so LootDatabase
	/// already holds its rows.
	/// </summary>
	protected override void DoPostProcess()
	{
		// Each crime type is checked for sounds only once, however many crimes share it.
		var checkedCallTypes = new List<string>();

		foreach (var item in Items)
		{
			// Check that the loot is valid
			if (!string.IsNullOrEmpty(item.Loot))
			{
				// For an unknown loot id the indexer logs its own error and returns null, so one
				// bad id produces two log entries.
				if (LootDatabase.Instance[item.Loot] == null)
				{
					Debug.LogError("Invalid loot id: '" + item.Loot + "' in '" + item.Id + "'");
				}
			}

			// Check that each call type has its dispatch sounds
			string crimeType = item.CrimeType;
			if (string.IsNullOrEmpty(crimeType))
			{
				Debug.LogWarning("Empty crime type for crime: " + item.Id);
			}
			else if (crimeType.Length > 6)
			{
				// A type longer than six characters is reported as an error, and its sound check
				// is skipped.
				Debug.LogError("Invalid crime type '" + crimeType + "' for crime: " + item.Id);
			}
			else
			{
				if (!checkedCallTypes.Contains(crimeType))
				{
					checkedCallTypes.Add(crimeType);

					// These paths match the ones GetInProgressSound and GetCompleteSound load.
					if (!MyResourceManager.HasResource("Sounds/Calls/" + crimeType + " InProgress"))
					{
						Debug.LogWarning("No sound found for dispatch call '" + crimeType + "' InProgress.");
					}

					if (!MyResourceManager.HasResource("Sounds/Calls/" + crimeType + " Complete"))
					{
						Debug.LogWarning("No sound found for dispatch call '" + crimeType + "' Complete.");
					}
				}
			}
		}
	}
}


/// <summary>
/// Represents a single call data entry.
/// </summary>
[System.Serializable]
public class CallData : BaseData
{
	#region Public Fields
	
	/// <summary>
	/// The id of the location.
	/// </summary>
	public string LocationId;

	/// <summary>
	/// The day that the crime happens.
	/// </summary>
	public int Day;

	/// <summary>
	/// The time of day that the crime happens.
	/// </summary>
	public float Time;

	/// <summary>
	/// The base score of the crime.
	/// </summary>
	public int[] Scores;

	/// <summary>
	/// Optional political view associated with the call. Used for Hate Crimes
	/// </summary>
	public PoliticalViewTypes PoliticalView;

	#endregion

	#region BaseData implementation
	
	/// <summary>
	/// Loads it internals from the json data.
	/// </summary>
	protected override void LoadFromJson(JsonData data)
	{
		TryGetCleanedUpId(data, "location", out LocationId);
		data.TryGetValue("day", out Day);
		TryParseTime(data, "time", out Time);
		// The scores come from the numbered score columns and are read by GetScores below.
		Scores = GetScores(data);

		JsonData jsonValue;
		// The political view is optional. Without the key, the field keeps its default value.
		if (data.TryGetValue("political_view", out jsonValue))
		{
			EnumExtension.TryParse<PoliticalViewTypes>((string)jsonValue, out PoliticalView);
		}
	}

	/// <summary>
	/// Parses the scores from json data
	/// </summary>
	private static int[] GetScores(JsonData jsonData)
	{
		var scores = new List<int>(8);
		// Reads score1 up to score8 and stops at the first missing key. For example, score1,
		// score2 and score4 yield a two-element array.
		for (int i = 0; i < 8; ++i)
		{
			int score;
			
			if (!jsonData.TryGetValue("score" + (i + 1), out score))
			{
				break;
			}
			scores.Add(score);
		}
		
		return scores.ToArray();
	}
	
	#endregion
}


/// <summary>
/// Represents a single crime data entry.
/// </summary>
[System.Serializable]
public class CrimeData : CallData
{
	#region Public Fields

	/// <summary>
	/// The type of crime that is happening.
	/// </summary>
	public string CrimeType;

	/// <summary>
	/// The duration of the crime
	/// </summary>
	public float Duration;

	/// <summary>
	/// Maximum number of cops you need to investigate.
	/// </summary>
	public int MaxCops;

	/// <summary>
	/// Whether or not you should need a SWAT team to respond to this crime.
	/// </summary>
	public bool Swat;

	/// <summary>
	/// Whether or not you should need a Paddy Wagon to respond to this crime.
	/// </summary>
	public bool PaddyWagon;

	/// <summary>
	/// Whether or not the cops involved in this crime can die.
	/// </summary>
	public bool CopsCanDie;

	/// <summary>
	/// Whether or not the civilians involved in this crime can die.
	/// </summary>
	public bool CiviliansCanDie;

	/// <summary>
	/// The loot that the cops get when they complete this crime.
	/// </summary>
	public string Loot;

	/// <summary>
	/// Whether or not the crime is a false alarm.
	/// </summary>
	public bool IsFalseAlarm;

	/// <summary>
	/// How many reinforcements you should need for responding to this crime.
	/// </summary>
	public int Reinforcements;

	#endregion

	#region BaseData implementation

	/// <summary>
	/// Loads it internals from the json data.
	/// </summary>
	protected override void LoadFromJson(JsonData data)
	{
		// The base fields (location, day, time, scores and political view) are read first, then
		// the crime-specific columns.
		base.LoadFromJson(data);

		data.TryGetValue("type", out CrimeType);
		data.TryGetValue("duration", out Duration);
		data.TryGetValue("max_cops", out MaxCops);
		data.TryGetValue("swat", out Swat);
		data.TryGetValue("paddy_wagon", out PaddyWagon);
		data.TryGetValue("copscandie", out CopsCanDie);
		data.TryGetValue("civilianscandie", out CiviliansCanDie);
		data.TryGetValue("loot", out Loot);
		data.TryGetValue("is_false_alarm", out IsFalseAlarm);
		data.TryGetValue("reinforcements", out Reinforcements);
	}

	#endregion
}
