/*
 * Common base for rows loaded from JSON sheet data. Load reads the mandatory id and then hands the
 * row to the subclass's LoadFromJson. A row without an id has only its id set. Any exception
 * raised while loading is logged together with the raw row instead of propagating. The protected
 * helpers turn sheet cells into cleaned ids, index arrays, fractional hours, enums and normalised
 * text.
 */
using UnityEngine;
using System;
using LitJson;

/// <summary>
/// The base for all data objects.
/// </summary>
[System.Serializable]
public abstract class BaseData
{
	#region Public Fields

	/// <summary>
	/// Id of the entry
	/// </summary>
	public string Id;

	#endregion

	#region Abstract Methods

	/// <summary>
	/// Loads the data from JSON data
	/// </summary>
	protected abstract void LoadFromJson(JsonData data);

	#endregion

	#region Public Methods

	/// <summary>
	/// Loads a data object from a JsonData object.
	/// </summary>
	public void Load(JsonData data)
	{
		// Exceptions stop at this point, so one bad row does not abort the sheet. The item keeps
		// whatever fields were set before the failure.
		try
		{
			Id = (string)data["id"];
			// There is no ID for this entry.
			if (string.IsNullOrEmpty(Id))
			{
				// When the id is empty the subclass fields are never read, and BaseDatabase does
				// not add such an item.
				return;
			}

			LoadFromJson(data);
		}
		catch(Exception ex)
		{
			Debug.LogError(data.ToString() + ":\n" + ex.ToString());
		}
	}

	#endregion

	#region Protected Methods

	/// <summary>
	/// Cleans an id field.
	/// </summary>
	protected static string CleanupId(string id)
	{
		// Example: "LOC12: Main Street" becomes "LOC12". An id without a colon is only trimmed.
		return id.Split(new char[] { ':' })[0].Trim();
	}

	/// <summary>
	/// Tries to get an id and performs a cleanup on it.
	/// </summary>
	protected static bool TryGetCleanedUpId(JsonData data, string key, out string value)
	{
		if (data.TryGetValue(key, out value))
		{
			value = CleanupId(value);
			return true;
		}
		return false;
	}

	/// <summary>
	/// Parses indices.
	/// </summary>
	protected static int[] ParseIndices(string text)
	{
		const StringSplitOptions options = StringSplitOptions.RemoveEmptyEntries;

		// Example: "1,,3" gives [1, 3] because empty entries are removed. A non-numeric entry
		// makes int.Parse throw.
		string[] textIndices = text.Split(new[] { ',' }, options);
		int[] result = new int[textIndices.Length];
		for (int i = 0; i < textIndices.Length; ++i)
		{
			result[i] = int.Parse(textIndices[i]);
		}

		return result;
	}

	/// <summary>
	/// Parses a time string into a float.
	/// </summary>
	private static float ParseTime(string timeString)
	{
		DateTime dateTime;
		
		if (!DateTime.TryParse(timeString, out dateTime))
		{
			Debug.LogWarning("Invalid time string: " + timeString);
			// An unparsable string returns 0 directly and skips the next-day adjustment below.
			return 0.0f;
		}
		
		// Example: "22:30" gives 22.5 and "01:15" gives 1.25.
		float result = dateTime.Hour + dateTime.Minute / 60.0f + dateTime.Second / 3600.0f;
		
		// This is the next day.
		if (result < GameParametersDatabase.Instance.FullDayStartHour)
		{
			// With a FullDayStartHour of 6, the value 1.25 becomes 25.25, so it sorts after 23:00
			// of the same game day.
			result += 24.0f;
		}
		
		return result;
	}

	/// <summary>
	/// Tries to parse a time from json data.
	/// </summary>
	protected static bool TryParseTime(JsonData data, string id, out float value)
	{
		JsonData jsonValue;
		if (data.TryGetValue(id, out jsonValue))
		{
			// The cast requires the cell to hold a JSON string.
			value = ParseTime(((string)jsonValue));
			return true;
		}
		value = 0.0f;
		return false;
	}

	/// <summary>
	/// Tries to parse an enum from json data.
	/// </summary>
	protected static bool TryParseEnum<T>(JsonData data, string id, out T value)
	{
		JsonData jsonValue;
		if (data.TryGetValue(id, out jsonValue))
		{
			// Returns whether the enum name parsed. When the key is absent, value is default(T)
			// and the result is false.
			return EnumExtension.TryParse((string)jsonValue, out value);
		}
		value = default(T);
		return false;
	}

	/// <summary>
	/// Cleans up the special chars in a text message.
	/// </summary>
	protected static string CleanupText(string text)
	{
		// Curly quotes become straight quotes, an em dash or a double hyphen becomes an en dash,
		// an ellipsis character becomes three dots, and the outer whitespace is trimmed.
		return text.Replace("“", "\"").Replace("”", "\"")
					.Replace("‘", "'").Replace("’", "'")
					.Replace("—", "–").Replace("--", "–")
					.Replace("…", "...")
					.Trim();
	}

	#endregion
}
