using System.Globalization;
using LitJson;

/// <summary>
/// Reads cells of a sheet row. Each TryGetValue returns false, with the type's default, when the
/// key is absent or its cell is null. Numbers are read from JSON numbers or from numeric text in
/// the invariant culture, so "12" and 12 both give 12.
/// </summary>
public static class JsonDataExtensions
{
    public static bool TryGetValue(this JsonData data, string key, out JsonData value)
    {
        if (!data.ContainsKey(key))
        {
            value = null;
            return false;
        }

        value = data[key];
        return value != null;
    }

    /// <summary>
    /// Text is returned as it is, even when empty; a number or boolean cell gives its JSON text,
    /// e.g. "2.5" or "true". An array or object cell gives false.
    /// </summary>
    public static bool TryGetValue(this JsonData data, string key, out string value)
    {
        JsonData cell;
        if (!data.TryGetValue(key, out cell) || cell.IsArray || cell.IsObject)
        {
            value = null;
            return false;
        }

        value = cell.IsString ? (string)cell : cell.ToJson();
        return true;
    }

    /// <summary>
    /// A number with a fraction is truncated towards zero.
    /// </summary>
    public static bool TryGetValue(this JsonData data, string key, out int value)
    {
        double number;
        bool found = TryGetNumber(data, key, out number);
        value = (int)number;
        return found;
    }

    public static bool TryGetValue(this JsonData data, string key, out float value)
    {
        double number;
        bool found = TryGetNumber(data, key, out number);
        value = (float)number;
        return found;
    }

    /// <summary>
    /// Reads a boolean, the text "true" or "false" in any case, or a number (true unless 0).
    /// </summary>
    public static bool TryGetValue(this JsonData data, string key, out bool value)
    {
        JsonData cell;
        if (data.TryGetValue(key, out cell))
        {
            if (cell.IsBoolean)
            {
                value = (bool)cell;
                return true;
            }
            if (cell.IsString && bool.TryParse((string)cell, out value))
            {
                return true;
            }
        }

        double number;
        bool found = TryGetNumber(data, key, out number);
        value = number != 0;
        return found;
    }

    /// <summary>
    /// Empty or non-numeric text gives false.
    /// </summary>
    private static bool TryGetNumber(JsonData data, string key, out double value)
    {
        JsonData cell;
        if (data.TryGetValue(key, out cell))
        {
            if (cell.IsInt)
            {
                value = (int)cell;
                return true;
            }
            if (cell.IsLong)
            {
                value = (long)cell;
                return true;
            }
            if (cell.IsDouble)
            {
                value = (double)cell;
                return true;
            }
            if (cell.IsString && double.TryParse((string)cell, NumberStyles.Float, CultureInfo.InvariantCulture, out value))
            {
                return true;
            }
        }

        value = 0;
        return false;
    }
}
