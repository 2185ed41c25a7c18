/*
 * Wraps a LocationData record, giving its id, a name localized by key, a flat map position and an
 * image that LocationDatabase picks from the current snow and day state.
 */
using UnityEngine;

public class Location {
    private Sprite dayImage;
    private Sprite nightImage;
    private LocationData data;

    public Location(LocationData data) {
        this.data = data;
    }

    public string Id {
        get {
            return data.Id;
        }
    }

    public string Name {
        get {
            // The lookup key is the id plus "_NAME", so id "town" reads "town_NAME".
            return TextDatabase.GetLocalizedText(data.Id + "_NAME");
        }
    }

    public Vector3 Position {
        get {
            // Z is fixed at zero.
            return new Vector3(data.X, data.Y, 0f);
        }
    }

    public Sprite Image {
        get {
            // Snow is checked before day, so snow at night gives the winter night image.
            if (GameManager.State.IsSnowing) {
                if (GameManager.State.IsDay) {
                    return LocationDatabase.GetLocationWinterDayImage(Id);
                }
                return LocationDatabase.GetLocationWinterNightImage(Id);
            }
            if (GameManager.State.IsDay) {
                return LocationDatabase.GetLocationDayImage(Id);
            }
            return LocationDatabase.GetLocationNightImage(Id);
        }
    }
}
