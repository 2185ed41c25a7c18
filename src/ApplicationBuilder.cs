public static class ApplicationBuilder
{
    /// <summary>
    /// Returns the argument unchanged.
    /// </summary>
    public static string GetBuildFolder(string folder)
    {
        return folder;
    }

    public static void Build(string path, string executableName, bool windows, bool macOSX, bool linux, bool development)
    {
    }
}
