/*
 * One vinyl record read from JSON: music preset, color, the span of catalog issues it covers,
 * price and a psycho flag.
 */
using System.Globalization;
using UnityEngine;
using LitJson;

[System.Serializable]
public class VinylData : BaseData
{
  // Properties
  public MusicPreset Preset;
  public Color Color;
  public int IssueStart;
  public int IssueEnd;
  public int Price;
  public bool IsPsycho;

  protected override void LoadFromJson (JsonData data)
  {
    TryParseEnum<MusicPreset>(data, "preset", out Preset);

    string text = null;
    data.TryGetValue("color", out text);
    Color = ParseColor(text);

    data.TryGetValue("issue_start", out IssueStart);
    data.TryGetValue("issue_end", out IssueEnd);
    data.TryGetValue("price", out Price);
    data.TryGetValue("psycho", out IsPsycho);
  }

  // Parsing color in the format of #000000
  private Color ParseColor (string text)
  {
    // A missing or empty color gives white.
    if (string.IsNullOrEmpty(text))
    {
      return Color.white;
    }
    // Reads hex pairs after the leading '#': "#FF8000" gives about (1, 0.5, 0); alpha is always 1,
    // and a short or non-hex string throws.
    int r = int.Parse(text.Substring(1, 2), NumberStyles.HexNumber);
    int g = int.Parse(text.Substring(3, 2), NumberStyles.HexNumber);
    int b = int.Parse(text.Substring(5, 2), NumberStyles.HexNumber);
    return new Color(r / 255f, g / 255f, b / 255f);
  }
}
