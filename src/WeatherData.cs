/*
 * One weather period read from JSON, with start and end from the base TryParseTime helper and a
 * weather type from its enum name.
 */
using LitJson;

[System.Serializable]
public class WeatherData : BaseData
{
  // Properties
  public float Start;
  public float End;
  public WeatherTypes Type;
    
  protected override void LoadFromJson (JsonData data)
  {
    TryParseTime(data, "start", out Start);
    TryParseTime(data, "end", out End);
    TryParseEnum<WeatherTypes>(data, "type", out Type);
  }
}
