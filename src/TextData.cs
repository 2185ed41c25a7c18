/*
 * Holds one text entry's translations, one slot per language in TextDatabase.Languages order,
 * keyed by enum name; missing ones stay null, found ones go through CleanupText.
 */
using System;
using LitJson;

[Serializable]
public class TextData : BaseData
{
  // Properties
  public string[] Texts;

  protected override void LoadFromJson (JsonData data)
  {
    var languages = TextDatabase.Instance.Languages;
    this.Texts = new string[languages.Length];
    for (int i = 0; i < languages.Length; i++)
    {
      string text;
      if (data.TryGetValue(languages[i].ToString(), out text))
      {
        this.Texts[i] = CleanupText(text);
      }
    }
  }
}
