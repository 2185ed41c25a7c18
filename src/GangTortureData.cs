/*
 * Torture row giving a cleaned gang id, a type parsed from the "type" column, and HP and WP
 * values.
 */
using LitJson;
using System;

[Serializable]
public class GangTortureData : BaseData
{
	public string GangId;

	public GangTortureTypes Type;

	public int HP;

	public int WP;

	protected override void LoadFromJson(JsonData data)
	{
		TryGetCleanedUpId(data, "gang_id", out GangId);
		TryParseEnum<GangTortureTypes>(data, "type", out Type);
		data.TryGetValue("HP", out HP);
		data.TryGetValue("WP", out WP);
	}
}
