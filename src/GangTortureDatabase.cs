/*
 * Holds the torture rows as one shared asset, loaded or created at its AssetName on first Instance
 * access and cached after that.
 */
using SVGImporter;
using UnityEngine;


public class GangTortureDatabase : BaseDatabase<GangTortureDatabase, GangTortureData>
{
	const string AssetName = "Data/GangTortureDatabase";

	const string MenuName = "This is the Police/Data/Gang Torture Database...";

	static GangTortureDatabase instance;

	public static GangTortureDatabase Instance
	{
		get
		{
			if (instance == null)
			{
				instance = DataAssetManager.LoadOrCreateDataAsset<GangTortureDatabase>(AssetName);
			}
			return instance;
		}
	}
}
