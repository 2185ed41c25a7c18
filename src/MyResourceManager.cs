/*
 * Keeps an in-memory list of resource paths read from a "ResourcesList" text asset. For a sprite
 * or audio clip, it loads from Unity Resources when the path is listed, falls back to the asset
 * server cache, and returns null otherwise. The static constructor fills the list on first use,
 * and InvalidateList rebuilds it.
 */
using System;
using UnityEngine;
using System.Linq;
using System.Collections.Generic;
using Object = UnityEngine.Object;

public class MyResourceManager
{
    private static List<string> resources;

    static MyResourceManager()
    {
        resources = new List<string>();
        LoadList();
    }

    public static bool ResourceFileExists(string path)
    {
        // The match is an exact, case-sensitive string comparison against the trimmed lines of the
        // list.
        return resources.Contains(path);
    }

    public static bool HasResource(string path)
    {
        return resources.Contains(path);
    }

    public static Sprite LoadSprite(string path)
    {
        if (HasResource(path))
        {
            return Resources.Load<Sprite>(path);
        }

        if (AssetServerConnector.HasInCache(path))
        {
            return AssetServerConnector.LoadSprite(path);
        }
        return null;
    }

    public static AudioClip LoadAudioClip(string path)
    {
        if (HasResource(path))
        {
            return Resources.Load<AudioClip>(path);
        }

        if (AssetServerConnector.HasInCache(path))
        {
            return AssetServerConnector.LoadAudioClip(path);
        }
        return null;
    }

    public static void InvalidateList()
    {
        // The list is cleared before it is reloaded, so paths dropped from the text asset stop
        // matching.
        resources.Clear();
        LoadList();
    }

    private static void LoadList()
    {
        var listTextAsset = Resources.Load<TextAsset>("ResourcesList");

        // When the list asset is missing, the list stays empty and every lookup falls through to
        // the asset server cache.
        if (listTextAsset == null)
        {
            return;
        }

        // Splitting on "\n" and then trimming each entry also strips a trailing "\r", so "a\r\nb"
        // yields "a" and "b".
        var parts = listTextAsset.text.Split(new[]{"\n"}, StringSplitOptions.RemoveEmptyEntries);

        foreach (var part in parts)
        {
            resources.Add(part.Trim());
        }
    }
}
