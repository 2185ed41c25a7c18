/*
 * Singleton vinyl table with resource path helpers and per-issue queries. Covers, music and back
 * images load through MyResourceManager from the Vinyls/ folder, with cover art and music sharing
 * one path per id. The queries sort records by issue: new ones start at it, in-store ones started
 * earlier and run through it, coming-soon ones start at the next.
 */
using System.Collections.Generic;
using UnityEngine;

public class VinylDatabase : BaseDatabase<VinylDatabase, VinylData>
{
  // Constants
  private const string AssetName = "Data/VinylDatabase";
  private const string MenuName = "This is the Police/Data/Vinyl Database...";

  // The singleton instance
  private static VinylDatabase instance;
  public static VinylDatabase Instance
  {
    get
    {
      if (instance == null)
      {
        instance = DataAssetManager.LoadOrCreateDataAsset<VinylDatabase>(AssetName);
      }
      return instance;
    }
  }

  public static string GetCoverImagePath (string id)
  {
    return "Vinyls/" + id;
  }

  public static Sprite GetCoverImage (string id)
  {
    return MyResourceManager.LoadSprite(GetCoverImagePath(id));
  }

  public static string GetBackImagePath (int index)
  {
    // Back images are numbered: index 2 gives Vinyls/VINYLBACK2.
    return "Vinyls/VINYLBACK" + index;
  }

  public static Sprite GetBackImage (int index)
  {
    return MyResourceManager.LoadSprite(GetBackImagePath(index));
  }

  public static AudioClip GetMusic (string id)
  {
    return MyResourceManager.LoadAudioClip(GetCoverMusicPath(id));
  }

  public static string GetCoverMusicPath (string id)
  {
    // Same path as GetCoverImagePath for the same id.
    return "Vinyls/" + id;
  }

  public List<VinylData> GetNewVinyls (int issueNumber)
  {
    var vinyls = new List<VinylData>();
    for (int i = 0; i < Items.Length; i++)
    {
      VinylData item = Items[i];
      if (item.IssueStart == issueNumber)
      {
        vinyls.Add(item);
      }
    }
    return vinyls;
  }

  public List<VinylData> GetInStoreVinyls (int issueNumber)
  {
    var vinyls = new List<VinylData>();
    for (int i = 0; i < Items.Length; i++)
    {
      VinylData item = Items[i];
      // With IssueStart 2 and IssueEnd 4 a record is coming soon at issue 1, new at 2, in store at
      // 3 and 4, and in no list at 5.
      if (item.IssueStart < issueNumber && 
          item.IssueEnd >= issueNumber)
      {
        vinyls.Add(item);
      }
    }
    return vinyls;
  }

  public List<VinylData> GetComingSoonVinyls (int issueNumber)
  {
    var vinyls = new List<VinylData>();
    for (int i = 0; i < Items.Length; i++)
    {
      VinylData item = Items[i];
      if (item.IssueStart == issueNumber + 1)
      {
        vinyls.Add(item);
      }
    }
    return vinyls;
  }
}
