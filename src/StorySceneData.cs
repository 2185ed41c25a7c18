/*
 * Describes one timed beat of a story scene read from JSON: scene id, start and end in seconds,
 * bubble index and animation. A row with missing or empty text is flagged as a new frame; a row
 * with text but bubble index 0 logs an error.
 */
using UnityEngine;
using LitJson;

[System.Serializable]
public class StorySceneData : BaseData
{
  // Properties
  public string SceneId;
  public float StartTime;
  public float EndTime;
  public int BubbleIndex;
  public bool IsNewFrame;
  public StoryFrameAnimationTypes Animation;

  protected override void LoadFromJson (JsonData data)
  {
    data.TryGetValue("scene_id", out SceneId);
    StartTime = GetDuration(data, "start");
    EndTime = GetDuration(data, "end");
    data.TryGetValue("bubble_index", out BubbleIndex);
    string text = null;
    IsNewFrame = !data.TryGetValue("text", out text) || string.IsNullOrEmpty(text);
    if (!IsNewFrame && BubbleIndex == 0)
    {
      Debug.LogError("Bubble index not set for " + Id);
    }
    TryParseEnum<StoryFrameAnimationTypes>(data, "animation", out Animation);
  }

  /// <summary>
  /// Parses "min:sec" into seconds, e.g. "1:30.5" gives 90.5; anything after a second colon is
  /// ignored. A missing key gives 0, and text without a colon or with a bad number logs an error
  /// and gives 0.
  /// </summary>
  private float GetDuration (JsonData data, string id)
  {
    try
    {
      string text = null;
      if (data.TryGetValue(id, out text))
      {
        var minSec = text.Split(':');
        float min = float.Parse(minSec[0]);
        float sec = float.Parse(minSec[1]);
        return min * 60f + sec;
      }
      return 0f;
    }
    catch (System.Exception)
    {
      Debug.LogError("Error getting timings for " + Id);
      return 0f;
    }
  }
}
