/*
 * Holds special events as a lazily loaded data asset, together with six icon sprites assigned in
 * the inspector. It builds and loads each event's main and text-quest images by id and finds the
 * event scheduled for a given day.
 */
using UnityEngine;

public class SpecialEventDatabase : BaseDatabase<SpecialEventDatabase, SpecialEventData>
{
    // Constants
    private const string AssetName = "Data/SpecialEventDatabase";
    private const string MenuName = "This is the Police/Data/Special-Event Database...";

    // Inspector
    public Sprite LetterIcon;
    public Sprite CassetteIcon;
    public Sprite NoteIcon;
    public Sprite RecordingIcon;
    public Sprite DocumentsIcon;
    public Sprite TestimonyIcon;

    // Statics
    private static SpecialEventDatabase instance;

    // Path
    public static string GetMainImagePath(string id)
    {
        // Id "E1" gives "SpecialEvents/E1/Main".
        return "SpecialEvents/" + id + "/Main";
    }

	public static Sprite GetMainImage(string id)
	{
		return MyResourceManager.LoadSprite(GetMainImagePath(id));
	}

    public static string GetTextQuestImagePath(string id)
    {
        return "SpecialEvents/" + id + "/TextQuest";
    }

    public static Sprite GetTextQuestImage(string id)
    {
        return MyResourceManager.LoadSprite(GetTextQuestImagePath(id));
    }

    public SpecialEventData GetTodayEvent(int day)
    {
        // Matches the day exactly, with no start-day offset; only the first event in item order
        // for that day is returned, and null is returned when there is none.
        for (int i = 0; i < Items.Length; i++)
        {
            if (Items[i].Day == day)
            {
                return Items[i];
            }
        }
        return null;
    }

    // Getters
    public static SpecialEventDatabase Instance
    {
        get
        {
            if (instance == null)
            {
                // Loads the asset on first access and caches it.
                instance = DataAssetManager.LoadOrCreateDataAsset<SpecialEventDatabase>(AssetName);
            }
            return instance;
        }
    }
}
