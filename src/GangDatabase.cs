/*
 * A lazily loaded gang table that builds resource paths for gang logos, member portraits and
 * interrogation images, and maps investigations to gangs. DoPostProcess sets each gang's
 * HasInterrogation and finds the Sands and Vargas gang ids from the game parameters.
 */
using SVGImporter;
using UnityEngine;


public class GangDatabase : BaseDatabase<GangDatabase, GangData>
{
	const string AssetName = "Data/GangDatabase";

	const string MenuName = "This is the Police/Data/Gang Database...";

	public string SandsGangId;

	public string VargasGangId;

	static GangDatabase instance;

	public static string GetGangLogoPath(string id)
	{
		return "Gangs/" + id + "/Logo";
	}

	public static Sprite GetGangLogo(string id)
	{
		return MyResourceManager.LoadSprite(GetGangLogoPath(id));
	}

	/// <summary>
	/// The index goes straight into the path, so id "X" with index 2 gives "Gangs/X/MEMBER2".
	/// </summary>
	public static string GetGangMemberPortraitPath(string id, int index)
	{
		return "Gangs/" + id + "/MEMBER" + index;
	}

	public static Sprite GetGangMemberPortrait(string id, int index)
	{
		return MyResourceManager.LoadSprite(GetGangMemberPortraitPath(id, index));
	}

	public static string GetGangInterroationImagePath(string id)
	{
		return "Gangs/" + id + "/Interrogation";
	}

	public static SVGAsset GetGangInterroationImage(string id)
	{
		return Resources.Load<SVGAsset>(GetGangInterroationImagePath(id));
	}

	/// <summary>
	/// Scans gangs in item order and returns the first whose members include the investigation id,
	/// or null when none does.
	/// </summary>
	public static GangData GetInvestigationGang(string investigationId)
	{
		for (int i = 0; i < Instance.Items.Length; ++i)
		{
			GangData gangData = Instance.Items[i];
			for (int j = 0; j < gangData.Members.Length; ++j)
			{
				GangData.GangMemberData member = gangData.Members[j];
				if (investigationId == member.InvestigationId)
				{
					return gangData;
				}
			}
		}
		return null;
	}

	/// <summary>
	/// Needs GangInterrogationDatabase and GameParametersDatabase loaded. A gang matches Sands or
	/// Vargas only through its last member's investigation. Gangs without members are skipped after
	/// HasInterrogation is set, and if several gangs match, the later gang's id is kept.
	/// </summary>
	protected override void DoPostProcess()
	{
		foreach (GangData gangData in Items)
		{
			gangData.HasInterrogation = GangInterrogationDatabase.Instance.GangHasInterrogation(gangData.Id);
			if (gangData.Members.Length == 0)
			{
				continue;
			}
			if (gangData.Members[gangData.Members.Length - 1].InvestigationId == GameParametersDatabase.Instance.VargasInvestigation)
			{
				VargasGangId = gangData.Id;
			}
			if (gangData.Members[gangData.Members.Length - 1].InvestigationId == GameParametersDatabase.Instance.SandsInvestigation)
			{
				SandsGangId = gangData.Id;
			}
		}
	}

	public static GangDatabase Instance
	{
		get
		{
			if (instance == null)
			{
				instance = DataAssetManager.LoadOrCreateDataAsset<GangDatabase>(AssetName);
			}
			return instance;
		}
	}
}
