/*
 * Singleton of vinyl catalog issues in item order, each with its release day. Issue numbers are
 * 1-based positions in Items; GetCurrentIssue counts issues out by a day, and GetIssueDate turns
 * an issue into a calendar date from the game's starting date.
 */
using System;

public class VinylCatalogDatabase : BaseDatabase<VinylCatalogDatabase, VinylCatalogData>
{
  // Constants
  private const string AssetName = "Data/VinylCatalogDatabase";
  private const string MenuName = "This is the Police/Data/Vinyl-Catalog Database...";

  // The singleton instance
  private static VinylCatalogDatabase instance;
  public static VinylCatalogDatabase Instance
  {
    get
    {
      if (instance == null)
      {
        instance = DataAssetManager.LoadOrCreateDataAsset<VinylCatalogDatabase>(AssetName);
      }
      return instance;
    }
  }

  /// <summary>
  /// Returns the index of the first issue released after the day, which for items in ascending day
  /// order is the number of issues out: days {1, 8, 15} give 2 on day 10, 0 on day 0, 3 on day 20.
  /// </summary>
  public int GetCurrentIssue (int day)
  {
    for (int i = 0; i < Instance.Items.Length; i++)
    {
      var item = Instance.Items[i];
      if (item.Day > day)
      {
        return i;
      }
    }
    // Reaching the end, every issue is out.
    return Instance.Items.Length;
  }

  /// <summary>
  /// Issue 0 means none yet and maps to day 0.
  /// </summary>
  public int GetIssueDay (int issueNumber)
  {
    if (issueNumber == 0)
    {
      return 0;
    }
    return Instance.Items[issueNumber - 1].Day;
  }

  public DateTime GetIssueDate (int issueNumber)
  {
    // Day 1 is the starting date, so day 8 is a week later and issue 0 gives the day before.
    return GameParametersDatabase.Instance.StartingDate.AddDays(GetIssueDay(issueNumber) - 1);
  }
}
