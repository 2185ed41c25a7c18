/*
 * A climax note is identified only by Id. Its portrait and each of its texts are looked up from
 * that Id with a fixed suffix, so Id and IsNew are the only state it holds. Initialize marks a
 * note as new.
 */
using System;
using UnityEngine;

[Serializable]
public class ClimaxNote
{
    public string Id { get; set; }

    public bool IsNew { get; set; }

    public Sprite Portrait
    {
        get { return ClimaxDatabase.GetPortrait(Id); }
    }

    public string Name
    {
        get { return TextDatabase.GetLocalizedText(Id + "_NAME"); }
    }

    public string Description
    {
        get { return TextDatabase.GetLocalizedText(Id + "_DESC"); }
    }

    public string ShortDescription
    {
        get { return TextDatabase.GetLocalizedText(Id + "_SHORT"); }
    }

    public string Info
    {
        get { return TextDatabase.GetLocalizedText(Id + "_INFO"); }
    }

    public void Initialize(string id)
    {
        Id = id; 
        IsNew = true;
    }
}
