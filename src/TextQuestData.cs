/*
 * Reads the text quest's CallId by casting the JSON "call" value to string.
 */
using LitJson;

[System.Serializable]
public class TextQuestData : BaseData
{
  // Properties
  public string CallId;
		
  protected override void LoadFromJson (JsonData data)
  {
    this.CallId = (string)data["call"];
  }
}
