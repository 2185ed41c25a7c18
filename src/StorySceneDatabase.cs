/*
 * Singleton of story scene rows, loaded on first access from the Data/StorySceneDatabase asset.
 * GetSceneData gathers the rows of one scene in item order, and GetAllStorySceneIds lists each
 * distinct scene id once in order of first appearance.
 */
using System.Collections.Generic;

public class StorySceneDatabase : BaseDatabase<StorySceneDatabase, StorySceneData>
{
  // Constants
  private const string AssetName = "Data/StorySceneDatabase";
  private const string MenuName = "This is the Police/Data/Story Scene Database...";

  // The singleton instance
  private static StorySceneDatabase instance;
  public static StorySceneDatabase Instance
  {
    get
    {
      if (instance == null)
      {
        instance = DataAssetManager.LoadOrCreateDataAsset<StorySceneDatabase>(AssetName);
      }
      return instance;
    }
  }

  public List<StorySceneData> GetSceneData (string sceneId)
  {
    // Returns an empty list, not null, when no row matches.
    var scenes = new List<StorySceneData>();
    for (int i = 0; i < this.Items.Length; i++)
    {
      var item = this.Items[i];
      if (item.SceneId == sceneId)
      {
        scenes.Add(item);
      }
    }
    return scenes;
  }

  public List<string> GetAllStorySceneIds ()
  {
    var ids = new List<string>();
    for (int i = 0; i < this.Items.Length; i++)
    {
      // Rows with scene ids A, B, A give the list A, B.
      if (!ids.Contains(this.Items[i].SceneId))
      {
        ids.Add(this.Items[i].SceneId);
      }
    }
    return ids;
  }
}
