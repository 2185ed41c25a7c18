/*
 * Loads database assets from Resources by name, falling back to a new empty in-memory instance
 * when none is found. It also offers a save entry point whose body is empty.
 */
using UnityEngine;

/// <summary>
/// Responsible for managing data objects in the game.
/// </summary>
public static class DataAssetManager
{
	#region Private Fields

	private const string AssetsPath = "Assets";
	private const string ResourcesPath = "Resources";
	private const string AssetExtension = ".asset";

	#endregion

	#region Public Methods

	/// <summary>
	/// Loads or creates an instance of a data asset.
	/// </summary>
	public static T LoadOrCreateDataAsset<T>(string assetName) where T : ScriptableObject
	{
		// as T yields null both when the asset is missing and when it has another type. Either way
		// a new instance is created, and nothing persists it.
		T instance = Resources.Load(assetName) as T;

		if (instance == null)
		{
			instance = ScriptableObject.CreateInstance<T>();
		}
		

		return instance;
	}
	
	/// <summary>
	/// Saves an asset.
	/// </summary>
	public static void SaveAsset<T>(T instance) where T : ScriptableObject
	{
		// Asset saving is disabled during build (since Unity's API is not allowed)
	}

	#endregion
}
