/*
 * One catalog issue, holding only the day it comes out, read from "day".
 */
using LitJson;

[System.Serializable]
public class VinylCatalogData : BaseData
{
  public int Day;

  protected override void LoadFromJson (JsonData data)
  {
    data.TryGetValue("day", out Day);
  }
}
