/*
 * Builds a gang row with up to five members, each read from numbered investigation and reward
 * columns, plus the gang's age and gender.
 */
using LitJson;
using System;
using System.Collections.Generic;

[Serializable]
public class GangData : BaseData
{
	[Serializable]
	public class GangMemberData
	{
		public int Reward;

		public string InvestigationId;

		public bool Load(JsonData data, int index)
		{
			TryGetCleanedUpId(data, "investigation" + index, out InvestigationId);
			data.TryGetValue("reward" + index, out Reward);
			return Reward > 0;
		}
	}

	public GangMemberData[] Members;

	public bool HasInterrogation;

	public int Age;

	public GenderTypes Gender;

	protected override void LoadFromJson(JsonData data)
	{
		List<GangMemberData> temp = new List<GangMemberData>();
		// Columns 1 to 5 are tried in order, and the first member without a reward above 0 ends
		// the list, so if reward2 is 0 only member 1 is kept even when 3 to 5 are filled.
		for (int i = 0; i < 5; ++i)
		{
			GangMemberData gangMemberData = new GangMemberData();
			if (gangMemberData.Load(data, i + 1))
			{
				temp.Add(gangMemberData);
			}
			else
			{
				break;
			}
		}
		Members = temp.ToArray();
		data.TryGetValue("age", out Age);
		TryParseEnum<GenderTypes>(data, "gender", out Gender);
	}
}
