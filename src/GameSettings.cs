using System;
using System.IO;
using System.Text;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// The player's options and tutorial flags, kept as an XML file beside the save. The first use of
/// Current reads the file (or takes the defaults) and applies every option.
/// </summary>
[Serializable]
public class GameSettings
{
	private const string FileName = "settings.xml";

	private static GameSettings current;

	public GameSettings()
	{
		Width = Screen.currentResolution.width;
		Height = Screen.currentResolution.height;
		IsFullScreen = true;
		VSync = true;
		AntiAliasing = 0;
		TextureLOD = 0;
		FXQuality = 2;
		AberrationEffect = true;
		SFXVolume = 1f;
		MusicVolume = 1f;
		CutscenesVolume = 1f;
		Language = TextDatabase.Instance.GetPossibleLanguage(Application.systemLanguage);
		Vibration = true;
		GamepadInput = true;
		Tutorial = new TutorialSettings();
	}

	public static GameSettings Current
	{
		get
		{
			if (current == null)
			{
				Load();
			}
			return current;
		}
	}

	/// <summary>
	/// False until the settings have been read; localized texts wait for it.
	/// </summary>
	public static bool Loaded { get; private set; }

	// Graphics
	public int Width { get; set; }
	public int Height { get; set; }
	public bool IsFullScreen { get; set; }
	public bool VSync { get; set; }

	/// <summary>
	/// MSAA sample count: 0 (off), 2, 4 or 8.
	/// </summary>
	public int AntiAliasing { get; set; }

	/// <summary>
	/// Mipmap levels skipped: 0 is full resolution, 1 half.
	/// </summary>
	public int TextureLOD { get; set; }

	/// <summary>
	/// 0 low, 1 medium (blur), 2 high (shadows, antialiased video).
	/// </summary>
	public int FXQuality { get; set; }

	public bool AberrationEffect { get; set; }

	// Audio, each 0..1
	public float SFXVolume { get; set; }
	public float MusicVolume { get; set; }
	public float CutscenesVolume { get; set; }

	// Other
	public SystemLanguage Language { get; set; }
	public bool Vibration { get; set; }
	public bool GamepadInput { get; set; }

	public bool CreditsEnabled { get; set; }
	public bool DonePerformaceTest { get; set; }

	public TutorialSettings Tutorial { get; set; }

	private static string FilePath => Path.Combine(Application.persistentDataPath, FileName);

	public void Save()
	{
		Directory.CreateDirectory(Application.persistentDataPath);
		using (var stream = new MemoryStream())
		{
			using (var writer = new StreamWriter(stream, new UTF8Encoding(false)))
			{
				serializer.Serialize(writer, this);
			}
			File.WriteAllBytes(FilePath, stream.ToArray());
		}
	}

	public void ApplyGraphicsOptions()
	{
		Screen.SetResolution(Width, Height, IsFullScreen);
		QualitySettings.vSyncCount = VSync ? 1 : 0;
		QualitySettings.antiAliasing = AntiAliasing;
		QualitySettings.masterTextureLimit = TextureLOD;
		ScreenFade.PostEffectsQuality = FXQuality;
	}

	public void ApplyAudioOptions()
	{
		AudioManager.ApplySettings(SFXVolume, MusicVolume, CutscenesVolume);
	}

	/// <summary>
	/// Vibration and GamepadInput are read by InputManager as it needs them.
	/// </summary>
	public void ApplyOtherOptions()
	{
		TextDatabase.Instance.ApplyLanguageChange(Language);
	}

	/// <summary>
	/// A missing or unreadable file gives the defaults. Loaded is set before the options are applied,
	/// so the language change can fill in the localized texts.
	/// </summary>
	private static void Load()
	{
		current = null;
		if (File.Exists(FilePath))
		{
			try
			{
				using (var stream = File.OpenRead(FilePath))
				{
					current = (GameSettings) serializer.Deserialize(stream);
				}
			}
			catch (Exception ex)
			{
				Debug.LogException(ex);
			}
		}

		if (current == null)
		{
			current = new GameSettings();
		}

		Loaded = true;

		current.ApplyGraphicsOptions();
		current.ApplyAudioOptions();
		current.ApplyOtherOptions();
	}

	private static XmlSerializer serializer = new XmlSerializer(typeof(GameSettings));
}
