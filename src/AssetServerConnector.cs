/*
 * Keeps a local folder of downloaded image assets and fetches any image that the game's databases
 * reference but that neither the bundled resources nor that folder hold. The static constructor
 * scans the folder once into an in-memory list of resource paths. DownloadNewAssets walks the
 * employee, location, text quest and investigation databases, and DownloadIfNeeded starts one web
 * request for each missing path, counting it in numQueries. When a request completes, its
 * continuation saves the image and decrements the counter. When the counter reaches zero, the
 * stored callback is invoked and then cleared.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections.Generic;

public class AssetServerConnector
{
	#region Private Fields
	
	private const string cacheFolderName = "/ResourcesCache/";

	/// <summary>
	/// Absolute cache root: the persistent data path plus cacheFolderName. It ends in a slash, so
	/// resource paths can be appended to it directly.
	/// </summary>
	private static string cacheFolder;
	private static Action doneCallback;
	/// <summary>
	/// Cached resource paths relative to cacheFolder, with forward slashes and no extension. This
	/// is the same form that HasInCache and DownloadIfNeeded receive.
	/// </summary>
	private static List<string> cachedResources;
	/// <summary>
	/// Number of downloads that have been started but whose continuation has not yet run. The
	/// callback fires when this returns to zero.
	/// </summary>
	private static int numQueries;

	#endregion

	#region Ctor

	static AssetServerConnector()
	{
		cachedResources = new List<string>();
		numQueries = 0;

		cacheFolder = UnityEngine.Application.persistentDataPath + cacheFolderName;
		// CheckCache reads cacheFolder, so the folder path must be assigned first.
		CheckCache();
	}

	#endregion

	#region Public Static Methods

	/// <summary>
	/// Clears the whole cached assets folder.
	/// </summary>
	public static void ClearCache()
	{
		// The list is cleared even when the folder does not exist, so afterwards HasInCache
		// reports false for every path.
		cachedResources.Clear();

		if (!Directory.Exists(cacheFolder))
		{
			return;
		}
	
		var directoryInfo = new DirectoryInfo(cacheFolder);

		foreach (var file in directoryInfo.GetFiles())
		{
			file.Delete();
		}

		foreach (var subDirectory in directoryInfo.GetDirectories())
		{
			subDirectory.Delete(true);
		}
	
		// A non-recursive delete succeeds here only because the files and subfolders were removed
		// above.
		Directory.Delete(cacheFolder);
	}

	/// <summary>
	/// Downloads all new assest from the server.
	/// </summary>
	public static void DownloadNewAssets(Action callback)
	{
		doneCallback = callback;

		// These calls only start requests. Completion arrives later through OnResourceDownloaded.
		DownloadNewEmployeeAssets();
		DownloadNewLocationAssets();
		DownloadNewTextQuestAssets();
		DownloadNewInvestigationAssets();

		// There are no queries to sent out.
		if (numQueries == 0)
		{
			// When nothing needed downloading, the callback runs synchronously, before this method
			// returns.
			if (doneCallback != null)
			{
				doneCallback();
			}
			doneCallback = null;
		}
	}

	/// <summary>
	/// Returns true if the cache contains a resource with the given path.
	/// </summary>
	public static bool HasInCache(string resourcePath)
	{
		return cachedResources.Contains(resourcePath);
	}

	/// <summary>
	/// Loads a sprite from the cache folder.
	/// </summary>
	public static Sprite LoadSprite(string resourcePath)
	{
		// The 8x8 size is only a starting size, because LoadImage resizes the texture to the PNG's
		// own dimensions. The last argument requests mipmaps.
		Texture2D texture = new Texture2D(8, 8, TextureFormat.ARGB32, true);
		
		// Reads cacheFolder + path + ".png". File.ReadAllBytes throws if that file was never
		// saved, so HasInCache tells whether this call can succeed.
		byte[] textureContent = File.ReadAllBytes(GetResourceFilePath(resourcePath));
		texture.LoadImage(textureContent);

		// The rect covers the whole texture, and the pivot (0.5, 0.5) centres the sprite.
		Sprite newSprite = Sprite.Create
			(
				texture,
				new Rect(0, 0, texture.width, texture.height),
				new Vector2(0.5f, 0.5f)
			);

		return newSprite;
	}

	/// <summary>
	/// Loads an audio clip from the cache folder.
	/// </summary>
	public static AudioClip LoadAudioClip(string resourcePath)
	{
		return null;
	}

	#endregion

	#region Private Methods

	private static void CheckCache()
	{
		if (!Directory.Exists(cacheFolder))
		{
			return;
		}
		
		var fileNames = Directory.GetFiles(cacheFolder, "*.*", SearchOption.AllDirectories);
	
		foreach (var fileName in fileNames)
		{
			// Example: with cacheFolder "/data/ResourcesCache/", the file
			// "/data/ResourcesCache/Dir/Name.png" becomes "Dir/Name". The prefix is stripped,
			// backslashes become slashes and the extension is dropped.
			var cleanFileName = fileName.Substring(cacheFolder.Length).Replace("\\", "/");
			cleanFileName = Path.ChangeExtension(cleanFileName, null); 
		
			cachedResources.Add(cleanFileName);
		}
	}

	private static void DownloadNewEmployeeAssets()
	{
		foreach (var employee in EmployeeDatabase.Instance.Items)
		{
			var employeePath = EmployeeDatabase.GetEmployeePortraitPath(employee.Id);
			DownloadIfNeeded(employeePath);
		}
	}

	private static void DownloadNewLocationAssets()
	{
		foreach (var location in LocationDatabase.Instance.Items)
		{
			var dayPath = LocationDatabase.GetLocationDayImagePath(location.Id);
			DownloadIfNeeded(dayPath);

			var nightPath = LocationDatabase.GetLocationNightImagePath(location.Id);
			DownloadIfNeeded(nightPath);
		}
	}

	private static void DownloadNewTextQuestAssets()
	{
		foreach (var quest in TextQuestDatabase.Instance.Items)
		{
			var questPath = TextQuestDatabase.GetQuestImagePath(quest.Id);
			DownloadIfNeeded(questPath);
		}
	}

	private static void DownloadNewInvestigationAssets()
	{
		foreach (var investigation in InvestigationDatabase.Instance.Items)
		{
			var investigationPath = InvestigationDatabase.GetInvestigationImagePath(investigation.Id);
			DownloadIfNeeded(investigationPath);
		
			var beginFramePath = InvestigationDatabase.GetInvestigationBeginFramePath(investigation.Id);
			DownloadIfNeeded(beginFramePath);

			var endFramePath = InvestigationDatabase.GetInvestigationEndFramePath(investigation.Id);
			DownloadIfNeeded(endFramePath);

			// Frame numbers passed on are 1-based, so NumFrames 3 requests frames 1, 2 and 3.
			for (int k = 0; k < investigation.NumFrames; ++k)
			{
				var framePath = InvestigationDatabase.GetInvestigationFramePath(investigation.Id, k + 1);
				DownloadIfNeeded(framePath);
			}
		}
	}
	
	private static void DownloadIfNeeded(string resourcePath)
	{
		const float timeout = 10.0f;

		// Paths already bundled with the game or already cached are skipped, and skipped paths
		// never change numQueries.
		if (MyResourceManager.HasResource(resourcePath))
		{
			return;
		}
		
		if (cachedResources.Contains(resourcePath))
		{
			return;
		}
		
		// The request is counted before it is created, so its continuation always has a matching
		// increment to undo.
		numQueries++;

		var url = GetResourceUrl(resourcePath);
		var www = new WWW(url);
		// The first delegate is the completion condition. The second delegate checks isDone and
		// the error itself, so a failed or unfinished request still decrements the counter without
		// saving anything.
		ContinuationManager.Add(delegate () { return www.isDone; }, delegate()
		{
			if (www.isDone && string.IsNullOrEmpty(www.error))
			{
				SaveResource(www.texture, resourcePath);
			}

			OnResourceDownloaded();
			// Disposed only after SaveResource has used the texture.
			www.Dispose();
		}, timeout);
	}

	private static void OnResourceDownloaded()
	{
		numQueries--;
		
		// All the resourcese have been downlaoded
		if (numQueries == 0)
		{
			if (doneCallback != null)
			{
				// Cleared after the call, so a later return to zero does not invoke it again.
				doneCallback();
				doneCallback = null;
			}
		}
	}
	
	private static string GetResourceFilePath(string resourcePath)
	{
		// Example: "Climax/X" maps to cacheFolder + "Climax/X.png".
		return cacheFolder + resourcePath + ".png";
	}

	private static void SaveResource(Texture2D image, string resourcePath)
	{
		// Images of 8x8 or smaller in both dimensions are not cached, so the same path is
		// requested again on the next DownloadNewAssets.
		if ((image.width <= 8) && (image.height <= 8))
		{
			// The server returns an empty 8x8 image when image not found.
			return;
		}

		var fileName = GetResourceFilePath(resourcePath);

		// Resource paths can contain subfolders, so the parent directory is created before
		// writing.
		var directoryName = Path.GetDirectoryName(fileName);	
		if (!Directory.Exists(directoryName))
		{
			Directory.CreateDirectory(directoryName);
		}
	
		// The downloaded texture is re-encoded as PNG, matching the .png extension that
		// GetResourceFilePath gives every cached file.
		var byteImage = image.EncodeToPNG();
		File.WriteAllBytes(fileName, byteImage);
		
		// Adding the path here makes HasInCache true at once, without rescanning the folder.
		cachedResources.Add(resourcePath);
	}

	private static string GetResourceUrl(string path)
	{
		return "http://assets.example/assetserver/assets.php?path=" +  path + ".png&pass=ASSET_SERVER_PASSWORD";
	}

	#endregion
}
