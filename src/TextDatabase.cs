/*
 * Singleton localization table mapping text ids to per-language strings. ApplyLanguageChange
 * resolves a language to its index in Languages, sets the thread culture and refreshes active
 * UITextLocalizer components; GetLocalizedText reads that index and falls back to the first
 * language. VerifyTranslations, named by the inspector button attribute, checks each item for
 * all-or-none translations, paired quotes and parentheses, and equal counts of formatting tokens,
 * logging with id and language.
 */
using System;
using System.Globalization;
using System.Threading;
using UnityEngine;

public class TextDatabase : BaseDatabase<TextDatabase, TextData>
{
  // Constants
  private const string AssetName = "Data/TextDatabase";
  private const string MenuName = "This is the Police/Data/Text Database...";

  // Properties
  public SystemLanguage[] Languages;
  [SerializeField]
  [InspectorButton("Verify Translations", "VerifyTranslations")]
  private SystemLanguage defaultLanguage = SystemLanguage.English;
  public SystemLanguage DefaultLanguage { get { return defaultLanguage; } }
  public SystemLanguage CurrentLanguage { get; private set; }
  
  /// <summary>
  /// Active language index used by GetLocalizedText; separate from currentLanguageIndex, which only
  /// the verification pass uses.
  /// </summary>
  private int currentLangugeIndex;
  
  // The singleton instance
  private static TextDatabase instance;
  public static TextDatabase Instance
  {
    get
    {
      if (instance == null)
      {
        instance = DataAssetManager.LoadOrCreateDataAsset<TextDatabase>(AssetName);
      }
      return instance;
    }
  }
  
  /// <summary>
  /// Unknown languages fall back to 0: with Languages {English, Russian, German}, French gives 0,
  /// so the first entry is the fallback.
  /// </summary>
  public int GetLanguageIndex (SystemLanguage language)
  {
    for (int i = 0; i < Instance.Languages.Length; i++)
    {
      if (Instance.Languages[i] == language)
      {
        return i;
      }
    }
    return 0;
  }

  /// <summary>
  /// Returns the language itself if listed, otherwise the first in Languages.
  /// </summary>
  public SystemLanguage GetPossibleLanguage (SystemLanguage language)
  {
    return Languages[GetLanguageIndex(language)];
  }

  public void ApplyLanguageChange (SystemLanguage language)
  {
    currentLangugeIndex = GetLanguageIndex(language);
    CurrentLanguage = Languages[currentLangugeIndex];
    // Throws for any language but English, Russian and German, after the index and CurrentLanguage
    // are already updated.
    ChangeCulture(CurrentLanguage);
    // Update all localized text
    var texts = UnityEngine.Object.FindObjectsOfType<UITextLocalizer>();
    foreach (var text in texts)
    {
      text.Localize();
    }
  }

  private void ChangeCulture (SystemLanguage language)
  {
    switch (language)
    {
      case SystemLanguage.English: Thread.CurrentThread.CurrentCulture = CultureInfo.GetCultureInfo("en-US"); break;
      case SystemLanguage.Russian: Thread.CurrentThread.CurrentCulture = CultureInfo.GetCultureInfo("ru-RU"); break;
      case SystemLanguage.German: Thread.CurrentThread.CurrentCulture = CultureInfo.GetCultureInfo("de-DE"); break;
      default: throw new ApplicationException("Invalid language: " + language);
    }
  }
  
  /// <summary>
  /// Unknown ids give an empty string; an empty translation falls back to Texts[0], which may
  /// itself be null.
  /// </summary>
  public static string GetLocalizedText (string id)
  {
    TextData textData;
    if (!Instance.TryGetValue(id, out textData))
    {
      return string.Empty;
    }
    var text = textData.Texts[Instance.currentLangugeIndex];
    if (string.IsNullOrEmpty(text))
    {
      text = textData.Texts[0];
    }
    return text;
  }

  /// <summary>
  /// Reads the LocalizedLanguageName entry at the given language's index, with the same Texts[0]
  /// fallback.
  /// </summary>
  public static string GetLocalizedLanguageName (SystemLanguage language)
  {
    var id = "LocalizedLanguageName";
    TextData textData;
    if (!Instance.TryGetValue(id, out textData))
    {
      return string.Empty;
    }
    var text = textData.Texts[Instance.GetLanguageIndex(language)];
    if (string.IsNullOrEmpty(text))
    {
      text = textData.Texts[0];
    }
    return text;
  }

  protected override void DoPostProcess ()
  {
  }

  /// <summary>
  /// Scratch state for the verification pass, shared by its helpers and read by LogError to report
  /// where a problem was found.
  /// </summary>
  private int defaultLanguageIndex;
  private string currentId;
  private int currentLanguageIndex;

  private void UpdateDefaultLanguageIndex ()
  {
    // Stays 0 if defaultLanguage is not in Languages.
    defaultLanguageIndex = 0;
    for (int i = 0; i < Languages.Length; i++)
    {
      if (Languages[i] == defaultLanguage)
      {
        defaultLanguageIndex = i;
        break;
      }
    }
  }

  private void VerifyTranslations ()
  {
    if (Languages.Length < 2)
    {
      return;
    }
    UpdateDefaultLanguageIndex();
    foreach (var item in Items)
    {
      currentId = item.Id;
      if (!HasAllLanguages(item))
      {
        // Nothing to verify if a single translation exists
        continue;
      }
      CheckPairedPunctuations(item);
      HasSameFormatting(item);
    }
  }

  /// <summary>
  /// Compares every slot with Texts[0]: an item passes only if all are filled or all empty. Texts
  /// {"Hi", "", "Hallo"} stops at index 1 with an error; when only a translation has text it is a
  /// warning.
  /// </summary>
  private bool HasAllLanguages (TextData item)
  {
    bool hasTextInDefault = !string.IsNullOrEmpty(item.Texts[0]);
    for (int i = 1; i < item.Texts.Length; i++)
    {
      currentLanguageIndex = i;
      bool hasText = !string.IsNullOrEmpty(item.Texts[i]);
      if (hasText != hasTextInDefault)
      {
        LogError("Item doesn't have all translations", hasTextInDefault);
        return false;
      }
    }
    return true;
  }

  private void CheckPairedPunctuations (TextData item)
  {
    if (string.IsNullOrEmpty(item.Texts[defaultLanguageIndex]))
    {
      return;
    }
    for (int i = 0; i < item.Texts.Length; i++)
    {
      currentLanguageIndex = i;
      string text = item.Texts[i];
      CheckPairedPunctuations(text);
    }
  }

  private void CheckPairedPunctuations (string text)
  {
    if (string.IsNullOrEmpty(text))
    {
      return;
    }
    // Counts straight double quotes only; an odd count is a warning.
    if (text.NumOfChar('\"') % 2 != 0)
    {
      LogError("Odd number of quatation marks", false);
    }
    // Only counts are compared, so ")(" passes.
    if (text.NumOfChar('(') != text.NumOfChar(')'))
    {
      LogError("Odd number of parentheses", false);
    }
  }

  private void HasSameFormatting (TextData item)
  {
    if (string.IsNullOrEmpty(item.Texts[defaultLanguageIndex]))
    {
      return;
    }
    // A colon mismatch is an error only for SCENE ids whose first text has a colon; bold tags give
    // warnings, and placeholders and name tokens give errors.
    CheckForFormatting(item, ":", item.Id.Contains("SCENE") && item.Texts[0].Contains(":"));
    CheckForFormatting(item, "<b>", false);
    CheckForFormatting(item, "</b>", false);
    CheckForFormatting(item, "{0}");
    CheckForFormatting(item, "{1}");
    CheckForFormatting(item, "{2}");
    CheckForFormatting(item, "{3}");
    CheckForFormatting(item, "<RandomSurname>");
    CheckForFormatting(item, "<RandomSurname1>");
    CheckForFormatting(item, "<RandomSurname2>");
    CheckForFormatting(item, "<RandomSurname3>");
    CheckForFormatting(item, "<RandomAsianCop>");
  }

  private void CheckForFormatting (TextData item, string str, bool error = true)
  {
    // Texts[0] sets the reference count; only the first differing language is reported.
    int numOfString = item.Texts[0].NumOfString(str);
    for (int i = 1; i < item.Texts.Length; i++)
    {
      currentLanguageIndex = i;
      if (item.Texts[i].NumOfString(str) != numOfString)
      {
        LogError("The formatting text '" + str + "' isn't matched", error);
        break;
      }
    }
  }

  private void LogError (string message, bool error = true)
  {
    string text = message + " in ID = " + currentId + " Language = " + Languages[currentLanguageIndex];
    if (error)
    {
      Debug.LogError(text);
    }
    else
    {
      Debug.LogWarning(text);
    }
  }
}
