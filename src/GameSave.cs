using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// The saved game: a copy of the state at the end of each finished day, oldest first, kept as an
/// XML file in the persistent data folder.
/// </summary>
[Serializable]
public class GameSave
{
	private const string FileName = "save.xml";

	public GameSave()
	{
		FinishedDays = new List<GameState>();
	}

	// Properties
	public List<GameState> FinishedDays { get; set; }

	/// <summary>
	/// The most recently finished day, or null when nothing has been saved yet.
	/// </summary>
	[XmlIgnore]
	public GameState LastDay => FinishedDays.Count > 0 ? FinishedDays[FinishedDays.Count - 1] : null;

	private static string FilePath => Path.Combine(Application.persistentDataPath, FileName);

	// Methods
	/// <summary>
	/// The save as XML, the same bytes that are written to the file.
	/// </summary>
	public byte[] GetBytes()
	{
		using (var stream = new MemoryStream())
		{
			using (var writer = new StreamWriter(stream, new UTF8Encoding(false)))
			{
				serializer.Serialize(writer, this);
			}
			return stream.ToArray();
		}
	}

	public void Save()
	{
		Directory.CreateDirectory(Application.persistentDataPath);
		File.WriteAllBytes(FilePath, GetBytes());
	}

	/// <summary>
	/// Reads the save file; a missing or unreadable file gives an empty save.
	/// </summary>
	public static GameSave Load()
	{
		if (!File.Exists(FilePath))
		{
			return new GameSave();
		}

		try
		{
			using (var stream = File.OpenRead(FilePath))
			{
				return (GameSave) serializer.Deserialize(stream);
			}
		}
		catch (Exception ex)
		{
			Debug.LogException(ex);
			return new GameSave();
		}
	}

	private static XmlSerializer serializer = new XmlSerializer(typeof(GameSave));
}
