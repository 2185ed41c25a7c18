/*
 * Holds one special event's settings read from JSON, plus an extension mapping each totem icon to
 * its sprite. LoadFromJson reads each field from its snake_case key; the location id goes through
 * the base cleanup helper and both totem icons are parsed from enum names by the base TryParseEnum
 * helper.
 */
using UnityEngine;
using LitJson;

[System.Serializable]
public class SpecialEventData : BaseData
{
  // Properties
  public int Day;
  public string LocationId;
  public int MaxCops;
  public bool Swat;
  public bool PaddyWagon;
  public int CiPDenyCHL;
  public TotemIcons TotemOfficerIcon;
  public int TotemOfficerPrice;
  public TotemIcons TotemMafiaIcon;
  public int TotemMafiaPrice;
  public int QuestDisobeyCHL;
  public int HearingDay;

  protected override void LoadFromJson (JsonData data)
  {
    data.TryGetValue("day", out Day);
    // The location id is read through the base cleanup helper rather than a plain TryGetValue.
    TryGetCleanedUpId(data, "location", out LocationId);
    data.TryGetValue("max_cops", out MaxCops);
    data.TryGetValue("swat", out Swat);
    data.TryGetValue("paddy_wagon", out PaddyWagon);
    data.TryGetValue("cip_deny_chl", out CiPDenyCHL);
    // Totem icons arrive as enum names in the JSON and are parsed into TotemIcons.
    TryParseEnum<TotemIcons>(data, "totem_officer_icon", out TotemOfficerIcon);
    data.TryGetValue("totem_officer_price", out TotemOfficerPrice);
    TryParseEnum<TotemIcons>(data, "totem_mafia_icon", out TotemMafiaIcon);
    data.TryGetValue("totem_mafia_price", out TotemMafiaPrice);
    data.TryGetValue("quest_disobey_chl", out QuestDisobeyCHL);
    data.TryGetValue("hearing_day", out HearingDay);
  }
}

public static class TotemIconsExtensions
{
  /// <summary>
  /// Sprites come from the SpecialEventDatabase singleton, one field per icon.
  /// </summary>
  public static Sprite GetSprite (this TotemIcons icon)
  {
    switch (icon)
    {
      case TotemIcons.Letter: return SpecialEventDatabase.Instance.LetterIcon;
      case TotemIcons.Cassette: return SpecialEventDatabase.Instance.CassetteIcon;
      case TotemIcons.Note: return SpecialEventDatabase.Instance.NoteIcon;
      case TotemIcons.Recording: return SpecialEventDatabase.Instance.RecordingIcon;
      case TotemIcons.Documents: return SpecialEventDatabase.Instance.DocumentsIcon;
      case TotemIcons.Testimony: return SpecialEventDatabase.Instance.TestimonyIcon;
      // Any value other than the six listed icons throws, with the value in the message.
      default: throw new System.ApplicationException("Invalid totem icon: " + icon);
    }
  }
}
