public static class StringExtensions
{
    public static int NumOfChar(this string text, char c)
    {
        int count = 0;
        for (int i = 0; i < text.Length; i++)
        {
            if (text[i] == c)
            {
                count++;
            }
        }
        return count;
    }

    /// <summary>
    /// Counts occurrences that do not overlap, comparing ordinally: "aaa" holds "aa" once. An empty
    /// str counts 0.
    /// </summary>
    public static int NumOfString(this string text, string str)
    {
        if (string.IsNullOrEmpty(str))
        {
            return 0;
        }

        int count = 0;
        int index = text.IndexOf(str, System.StringComparison.Ordinal);
        while (index != -1)
        {
            count++;
            index = text.IndexOf(str, index + str.Length, System.StringComparison.Ordinal);
        }
        return count;
    }
}
