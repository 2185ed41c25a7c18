/*
 * These tests run the data connector, the asset downloader and the bug reporter against a local
 * WebServices.Server. A module initializer starts the server and sets HTTP_PROXY to its port, so
 * requests to the game's fixed hosts go through this machine. The server serves sheets, assets and
 * reports from fresh folders under the temp directory. Tests write JSON files there, start a
 * refresh, download or send, wait with RunUntil, and then check the databases, the connector's
 * status text and the files written.
 */
using System;
using System.IO;
using System.Linq;
using LitJson;
using UnityEngine;
using Xunit;

/// <summary>
/// Points the game's fixed host names at the web service replacements on this machine, before anything opens a connection.
/// </summary>
internal static class WebServicesProxy
{
	/// <summary>
	/// A new Guid per run keeps each run's sheets, assets and reports apart from files left by
	/// earlier runs.
	/// </summary>
	public static readonly string Root = Path.Combine(Path.GetTempPath(), "game-tests", "web-" + Guid.NewGuid().ToString("N"));
	/// <summary>
	/// The folders are created as the class initializes, and FullName gives absolute paths to hand
	/// to the server.
	/// </summary>
	public static readonly string Sheets = Directory.CreateDirectory(Path.Combine(Root, "sheets")).FullName;
	public static readonly string Assets = Directory.CreateDirectory(Path.Combine(Root, "assets")).FullName;
	public static readonly string Reports = Directory.CreateDirectory(Path.Combine(Root, "reports")).FullName;
	public static WebServices.Server Server;

	[System.Runtime.CompilerServices.ModuleInitializer]
	internal static void PointTheFixedHostsAtThisMachine()
	{
		// The sheet password is local, which is the value the password test puts back on the
		// connector after trying a wrong one.
		Server = new WebServices.Server(0, Sheets, "local", Assets, Reports);
		Environment.SetEnvironmentVariable("HTTP_PROXY", "http://127.0.0.1:" + Server.Port);
	}
}

/// <summary>
/// Data refresh, downloaded assets and bug reports against the replacements of the game's three web services.
/// </summary>
public class WebServicesTests
{
	private static readonly string Sheets = WebServicesProxy.Sheets;
	private static readonly string Assets = WebServicesProxy.Assets;
	private static readonly string Reports = WebServicesProxy.Reports;
	private static WebServices.Server Server { get { return WebServicesProxy.Server; } }

	private static GoogleDataConnector Connector { get { return GoogleDataConnector.Instance; } }

	/// <summary>Every sheet the connector asks for holds no rows, but the weather sheet holds the given text.</summary>
	private static void WriteSheets(string weather)
	{
		GameHost.Reset();
		// The connector is pointed at the local server's /exec endpoint after the reset, since the
		// reset would otherwise leave it at its own URL.
		Connector.webServiceUrl = "http://127.0.0.1:" + Server.Port + "/exec";
		// Every loader's first sheet gets an empty array, so only the weather sheet, and any sheet
		// a test overwrites, carries rows.
		foreach (var loader in Connector.Loaders)
		{
			File.WriteAllText(Path.Combine(Sheets, loader.SheetNames[0] + ".json"), "[]");
		}
		File.WriteAllText(Path.Combine(Sheets, "Weather.json"), weather);
	}

	/// <summary>
	/// Returns whether the GetAllData callback ran within 10 seconds. A refresh that fails still
	/// counts as done, as the password test relies on.
	/// </summary>
	private static bool Refresh()
	{
		bool done = false;
		Connector.GetAllData(() => done = true);
		return GameHost.RunUntil(() => done, 10f, true);
	}

	[Fact]
	public void UpdateDataReplacesADatabasesItemsWithItsSheetsRows()
	{
		// The sheet gives the end time as 09:00-style text. The assert below expects 11:30 to
		// become 11.5 hours.
		WriteSheets("[{\"id\":\"Day1\",\"start\":\"09:00\",\"end\":\"11:30\",\"type\":\"Rain\"}]");
		// A parameter with a fraction in the sheet.
		File.WriteAllText(Path.Combine(Sheets, "GameParameters.json"), "[{\"key\":\"CrimeWarningTime\",\"value\":12.5}]");
		var warningTime = GameParametersDatabase.Instance.CrimeWarningTime;
		var shipped = WeatherDatabase.Instance.Items;
		// The first shipped row's fields are copied out so the finally block can copy them back
		// into the same object.
		var firstDay = new WeatherData();
		ReflectionUtils.ShallowCopy(shipped[0], firstDay);
		try
		{
			// The main menu's update-data button: its label comes back once the data and the assets are in.
			GameHost.Load("MainMenu");
			GameHost.Play("wait 0.1", "click Update Data", "wait 0.1");
			var label = UnityEngine.Object.FindObjectOfType<UpdateDataButton>().GetComponentInChildren<TMPro.TextMeshProUGUI>();
			// The button's label returns to Update Data once the data and the assets are in, which
			// can take up to 30 seconds.
			Assert.True(GameHost.RunUntil(() => label.text == "Update Data", 30f, true));

			// A single item shows the sheet's rows replaced the shipped ones instead of being
			// added to them.
			var day = Assert.Single(WeatherDatabase.Instance.Items);
			Assert.Equal(WeatherTypes.Rain, day.Type);
			Assert.Equal(11.5f, day.End);
			Assert.Equal("Data Retrieved!", Connector.CurrentStatus);
			Assert.Equal(12.5f, GameParametersDatabase.Instance.CrimeWarningTime);
		}
		finally
		{
			GameParametersDatabase.Instance.CrimeWarningTime = warningTime;
			// The refreshed asset stays loaded for the rest of the run, as in the game: the shipped rows go back.
			WeatherDatabase.Instance.Items = shipped;
			ReflectionUtils.ShallowCopy(firstDay, shipped[0]);
			typeof(BaseDatabase<WeatherDatabase, WeatherData>).GetField("dic", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(WeatherDatabase.Instance, null);
		}
	}

	[Fact]
	public void AWrongPasswordOrBadJsonLeavesTheDataAsItWas()
	{
		WriteSheets("[{\"id\":\"Day1\",\"type\":\"Rain\"}]");
		var before = WeatherDatabase.Instance.Items;
		Connector.password = "wrong";
		Assert.True(Refresh());
		Connector.password = "local";
		// Assert.Same checks the reference: a refused refresh must not replace the list at all.
		Assert.Same(before, WeatherDatabase.Instance.Items);
		Assert.Contains("Incorrect Password", Connector.CurrentStatus);

		// A truncated array makes the weather sheet fail to parse, while the other sheets stay
		// valid.
		File.WriteAllText(Path.Combine(Sheets, "Weather.json"), "[{\"id\":");
		Assert.True(Refresh());
		Assert.Same(before, WeatherDatabase.Instance.Items);
		Assert.Contains("could not parse", Connector.CurrentStatus);
	}

	[Fact]
	public void ParametersSentToTheCloudReachTheSheet()
	{
		WriteSheets("[]");
		// The file is deleted first, so its presence later shows the send created it.
		File.Delete(Path.Combine(Sheets, "Parameters.json"));

		CustomObjectJsonLoader.SendParameters(GameParametersDatabase.Instance, new[] { "InitialBadges", "PayDay" }.ToList(), "Parameters");

		// Each parameter reaches the sheet through its own request and row, so the test waits for
		// both names to appear in turn.
		Assert.True(GameHost.RunUntil(() => File.Exists(Path.Combine(Sheets, "Parameters.json")) && File.ReadAllText(Path.Combine(Sheets, "Parameters.json")).Contains("PayDay"), 10f, true));
		Assert.True(GameHost.RunUntil(() => File.ReadAllText(Path.Combine(Sheets, "Parameters.json")).Contains("InitialBadges"), 10f, true));
		var rows = JsonMapper.ToObject<JsonData[]>(File.ReadAllText(Path.Combine(Sheets, "Parameters.json")));
		// The sheet stores the value as text, so it is compared with InitialBadges.ToString().
		Assert.Equal(GameParametersDatabase.Instance.InitialBadges.ToString(), (string)rows.Single(r => (string)r["key"] == "InitialBadges")["value"]);
	}

	[Fact]
	public void NewAssetsAreDownloadedIntoTheCacheAndClearingEmptiesIt()
	{
		GameHost.Reset();
		var path = LocationDatabase.Instance.Items.Select(l => LocationDatabase.GetLocationDayImagePath(l.Id))
			.Concat(InvestigationDatabase.Instance.Items.Select(i => InvestigationDatabase.GetInvestigationImagePath(i.Id)))
			.Concat(EmployeeDatabase.Instance.Items.Select(e => EmployeeDatabase.GetEmployeePortraitPath(e.Id)))
			.Concat(TextQuestDatabase.Instance.Items.Select(q => TextQuestDatabase.GetQuestImagePath(q.Id)))
			.First(p => !MyResourceManager.HasResource(p));
		Directory.CreateDirectory(Path.GetDirectoryName(Path.Combine(Assets, path)));
		// A 32 by 32 PNG is placed in the server's asset folder at that path.
		File.WriteAllBytes(Path.Combine(Assets, path + ".png"), new Texture2D(32, 32).EncodeToPNG());

		bool done = false;
		AssetServerConnector.DownloadNewAssets(() => done = true);
		Assert.True(GameHost.RunUntil(() => done, 30f, true));

		Assert.True(AssetServerConnector.HasInCache(path));
		// A width of 32 shows the sprite came from the downloaded file in the cache.
		Assert.Equal(32, MyResourceManager.LoadSprite(path).texture.width);

		GameHost.Load("MainMenu");
		GameHost.Play("click Clear Cache");
		Assert.False(AssetServerConnector.HasInCache(path));
		// Clear Cache acts at once, and after it the sprite can no longer be loaded for that path.
		Assert.Null(MyResourceManager.LoadSprite(path));
	}

	[Fact]
	public void ABugReportIsGatheredSentAndStored()
	{
		GameHost.Reset();
		// The log handler is set up so the report's log file has content to send.
		MyLogHandler.Initialze();
		GameHost.Load("MainMenu");
		var window = UnityEngine.Object.FindObjectsOfType<BugReportWindow>(true).Single();
		// Report folders are counted first, so the wait below can tell a new one has appeared.
		int before = Directory.GetDirectories(Reports).Length;

		GameHost.Play("click Report a bug");
		Assert.True(GameHost.RunUntil(() => window.IsOpen, 5f));
		GameHost.Play("type Email chief@example.org", "type Description The map froze", "click Send");

		// The endpoint makes the report's folder, then writes its files one by one (the description last).
		System.Func<string, string> file = name => Path.Combine(Directory.GetDirectories(Reports).Max(), name);
		// The wait needs description.txt, the last file written, so the other files are complete
		// by the time they are read.
		Assert.True(GameHost.RunUntil(() => Directory.GetDirectories(Reports).Length > before && File.Exists(file("description.txt")), 10f, true));
		Assert.Contains("gameVersion", File.ReadAllText(file("log.txt")));
		Assert.True(File.Exists(file("screenshot.jpg")));
		Assert.Equal("chief@example.org", File.ReadAllText(file("email.txt")));
		Assert.Equal("The map froze", File.ReadAllText(file("description.txt")));
	}
}
