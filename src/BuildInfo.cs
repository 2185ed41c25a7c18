using UnityEngine;

/// <summary>
/// Settings of one build, stored as one data asset in Resources.
/// </summary>
public class BuildInfo : ScriptableObject
{
	const string AssetName = "BuildInfo";

	public string VersionNumber;

	/// <summary>
	/// Plays the intro movie before the main menu.
	/// </summary>
	public bool ShowIntro;

	/// <summary>
	/// Keeps the beta overlay on screen in every scene.
	/// </summary>
	public bool ShowBetaOverlay;

	public bool CensorSexualContent;

	/// <summary>
	/// Cached asset. It is loaded or created on first access.
	/// </summary>
	static BuildInfo instance = null;

	public static BuildInfo Instance
	{
		get
		{
			if (instance == null)
			{
				instance = DataAssetManager.LoadOrCreateDataAsset<BuildInfo>(AssetName);
			}
			return instance;
		}
	}
}
