/// <summary>
/// Singleton weather table loaded on first access from the Data/WeatherDatabase asset and indexed
/// by 1-based day, so day 1 reads the first item.
/// </summary>
public class WeatherDatabase : BaseDatabase<WeatherDatabase, WeatherData>
{
  // Constants
  private const string AssetName = "Data/WeatherDatabase";
  private const string MenuName = "This is the Police/Data/Weather Database...";

  // The singleton instance
  private static WeatherDatabase instance;
  public static WeatherDatabase Instance
  {
    get
    {
      if (instance == null)
      {
        instance = DataAssetManager.LoadOrCreateDataAsset<WeatherDatabase>(AssetName);
      }
      return instance;
    }
  }

  public WeatherData this[int day]
  {
    get
    {
      // Day 0 or a day past the item count throws; with 5 items, days 1 to 5 are valid.
      return Items[day - 1];
    }
  }
}
