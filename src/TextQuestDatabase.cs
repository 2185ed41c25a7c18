/*
 * Lazily loaded singleton of text quests, with lookup by call id and loaders for quest images.
 * Each image sits at TextQuests/ plus the quest id, loaded either as a sprite or as an SVG asset
 * from that one path.
 */
using System.Collections.Generic;
using UnityEngine;

public class TextQuestDatabase : BaseDatabase<TextQuestDatabase, TextQuestData>
{
  // Constants
  private const string AssetName = "Data/TextQuestDatabase";
  private const string MenuName = "This is the Police/Data/TextQuest Database...";

  // The singleton instance
  private static TextQuestDatabase instance;
  public static TextQuestDatabase Instance
  {
    get
    {
      if (instance == null)
      {
        instance = DataAssetManager.LoadOrCreateDataAsset<TextQuestDatabase>(AssetName);
      }
      return instance;
    }
  }
		
  public List<TextQuestData> GetTextQuestsForCall (string callId)
  {
    // Matches are kept in item order; the list is empty when the call has none.
    var textQuests = new List<TextQuestData>();
    foreach (var textQuest in Items)
    {
      if (textQuest.CallId == callId)
      {
        textQuests.Add(textQuest);
      }
    }
    return textQuests;
  }

  public static string GetQuestImagePath (string id)
  {
    return "TextQuests/" + id;
  }

  public static Sprite GetQuestImage (string id)
  {
    return MyResourceManager.LoadSprite(GetQuestImagePath(id));
  }

  public static SVGImporter.SVGAsset GetQuestVectorImage (string id)
  {
    // Resources.Load returns null when no asset of that type is at the path.
    return Resources.Load<SVGImporter.SVGAsset>(GetQuestImagePath(id));
  }
}
