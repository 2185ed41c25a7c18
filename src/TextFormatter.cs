using System.Globalization;

/// <summary>
/// Formats values for display in the current culture.
/// </summary>
public static class TextFormatter
{
    /// <summary>
    /// Dollars with group separators, e.g. 12500 gives "$12,500" and -300 gives "-$300".
    /// </summary>
    public static string Money(int money)
    {
        string amount = System.Math.Abs((long)money).ToString("N0", CultureInfo.CurrentCulture);
        return money < 0 ? "-$" + amount : "$" + amount;
    }
}
