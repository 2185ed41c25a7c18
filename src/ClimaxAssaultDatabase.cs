/*
 * Stores which assault units fill each slot of an assault plan. Each row's id encodes the plan and
 * the slot as "Plan_Slot". LoadFromJson parses the first part as an AssaultPlans name, and "Slot"
 * plus the second part as an AssaultSlots name. The three unit columns are parsed as AssaultUnits.
 * GetItemsForPlan returns every row belonging to one plan.
 */
using LitJson;
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A database of ClimaxAssaultData objects.
/// </summary>
public class ClimaxAssaultDatabase : BaseDatabase<ClimaxAssaultDatabase, ClimaxAssaultData>
{
	#region Private Fields

	private const string AssetName = "Data/ClimaxAssaultDatabase";
	private const string MenuName = "This is the Police/Data/Climax Assault Database...";

	private static ClimaxAssaultDatabase instance;

	#endregion

	#region Public Methods

	/// <summary>
	/// Gets the items for a plan.
	/// </summary>
	public List<ClimaxAssaultData> GetItemsForPlan(AssaultPlans plan)
	{
		var result = new List<ClimaxAssaultData>();
		
		// Linear scan in Items order. The result is an empty list when no row matches.
		foreach(var item in Items)
		{
			if (item.Plan == plan)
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
	public static ClimaxAssaultDatabase Instance
	{
		get
		{
			if (instance == null)
			{
				// Loaded from Resources on first use, or created empty when no such asset exists.
				instance = DataAssetManager.LoadOrCreateDataAsset<ClimaxAssaultDatabase>(AssetName);
			}
		
			return instance;
		}
	}

	#endregion
}

/// <summary>
/// Represents a single climax assault data entry.
/// </summary>
[System.Serializable]
public class ClimaxAssaultData : BaseData
{
	#region Public Fields

	/// <summary>
	/// The assault plan for this data.
	/// </summary>
	public AssaultPlans Plan;

	/// <summary>
	/// The slot to fill with the units.
	/// </summary>
	public AssaultSlots Slot;

	/// <summary>
	/// The unit to use in the 1st position.
	/// </summary>
	public AssaultUnits Unit1;

	/// <summary>
	/// The unit to use in the 2nd position.
	/// </summary>
	public AssaultUnits Unit2;

	/// <summary>
	/// The unit to use in the 3rd position.
	/// </summary>
	public AssaultUnits Unit3;

	#endregion

	#region BaseData implementation

	/// <summary>
	/// Loads it internals from the json data.
	/// </summary>
	protected override void LoadFromJson(JsonData data)
	{
		// Example: the id "CityHall_2" gives the plan name "CityHall" and the slot name "Slot2".
		string[] splitId = Id.Split(new [] { '_' });
		// An id with no underscore, or with more than one, is rejected, and all enum fields keep
		// their defaults.
		if (splitId.Length != 2)
		{
			Debug.LogError("Invalid Id for assault data: " + Id);
			return;
		}
		
		EnumExtension.TryParse<AssaultPlans>(splitId[0], out Plan);
		
		EnumExtension.TryParse<AssaultSlots>("Slot" + splitId[1], out Slot);
		
		// Each unit column is optional. A missing key leaves that unit at default(AssaultUnits).
		TryParseEnum<AssaultUnits>(data, "unit1", out Unit1);
		TryParseEnum<AssaultUnits>(data, "unit2", out Unit2);
		TryParseEnum<AssaultUnits>(data, "unit3", out Unit3);
	}

	#endregion
}
