/*
 * A plain scriptable asset that holds editor-set map data, an array of route points and an array
 * of routes, and is loaded lazily like the record databases, with no JSON records.
 */
using UnityEngine;

public class MapDatabase : ScriptableObject
{
    // Constants
    private const string AssetName = "Data/MapDatabase";
    private const string MenuName = "This is the Police/Data/Map Database...";

    // Editor
    public Vector2[] RoutePoints;
    /// <summary>
    /// Each route holds the two integer fields of RouteData.
    /// </summary>
    public RouteData[] Routes;

    // Static
    private static MapDatabase instance;

    public void AddPoint(Vector2 point)
    {
    }

    public void RemovePoint(Vector2 point)
    {
    }

    // Getters
    public static MapDatabase Instance
    {
        get
        {
            if (instance == null)
            {
                instance = DataAssetManager.LoadOrCreateDataAsset<MapDatabase>(AssetName);
            }
            return instance;
        }
    }
}
