/*
 * Post-processing hook with the same signature as GoGMacFix.FixBuild, whose body does nothing.
 */
using UnityEngine;

public class MacAppStoreFix
{
    /// <summary>
    /// Post Processing hook for Mac App Store builds.
    /// </summary>
    public static void FixBuild(string buildFolder, string executableName)
    {
        // nothing to do on Mac App Store
    }
}
