/*
 * Interrogation row that ties a cleaned gang id to a pack index and an is-right flag.
 */
using LitJson;
using System;

[Serializable]
public class GangInterrogationData : BaseData
{
	public string GangId;

	public int PackIndex;

	public bool IsRight;

	protected override void LoadFromJson(JsonData data)
	{
		TryGetCleanedUpId(data, "gang_id", out GangId);
		data.TryGetValue("pack", out PackIndex);
		data.TryGetValue("is_right", out IsRight);
	}
}
