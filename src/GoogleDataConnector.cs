/*
 * Downloads spreadsheet sheets from a web service as JSON, passes each sheet's rows to its
 * ISheetDataLoader, and once every requested sheet has been handled successfully, flushes,
 * post-processes and saves the selected loaders. GetAllData discards unflushed data and cancels
 * scheduled jobs. It then queues one request per sheet name through JobScheduler, and each
 * request's completion runs LoadDataFromWebRequest. The shared counter numNeededItems tracks
 * outstanding requests, and doneCallback fires once when that counter reaches zero. SendData
 * writes a single key/value back and only logs the outcome.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;
using System;

public class GoogleDataConnector : ScriptableObject
{
	private const string AssetName = "Data/GoogleDataConnector";
	private const string MenuName = "This is the Police/Google Data Connector...";

	[Serializable]
	public class SheetDataLoader
	{
		public ScriptableObject SheetLoader;
		public string[] SheetNames;
	}

	public SheetDataLoader[] Loaders;

	[InspectorButton("Get All Data", "GetAllData", false, 50f)]
	[Space(20)]
	public string Filter;

	[ReadOnly]
	public string CurrentStatus;

	public string webServiceUrl = string.Empty;
	public string spreadsheetId = string.Empty;
	public string password = string.Empty;

	public float maxWaitTime = 10f;

	/// <summary>
	/// Incremented once per queued request in GetData and decremented once per outcome, success or
	/// failure, in LoadDataFromWebRequest.
	/// </summary>
	private int numNeededItems;
	private Action doneCallback;

	private static GoogleDataConnector instance = null;

	public bool IsDone
	{
		get
		{
			// Also true before any fetch, because the counter starts at zero.
			return numNeededItems <= 0;
		}
	}

	public void GetAllData(Action callback)
	{
		// If no sheet ends up queued, the counter stays at zero and this callback is never
		// invoked, since only LoadDataFromWebRequest calls CallDoneCallback.
		doneCallback = callback;
		GetAllData();
	}

	public void GetAllData()
	{
		// Clear all data stored locally on active data files.
		foreach (SheetDataLoader loader in Loaders) {
			if (loader.SheetLoader != null && loader.SheetLoader is ISheetDataLoader) {
				((ISheetDataLoader)loader.SheetLoader).DiscardUnflushedData();
			}
		}

		// Jobs queued by an earlier call are dropped before numNeededItems is reset, so their
		// completions cannot decrement the new count.
		JobScheduler.CancelAll();

		CurrentStatus = "Stablishing Connection... ";
		numNeededItems = 0;

		List<int> filters = GetFilters();

		for (int j = 0; j < Loaders.Length; ++j) {
			// Filter selects loaders by array position, and an empty list means all of them; for
			// example, "0,2" processes only Loaders[0] and Loaders[2].
			if (filters.Count > 0 && !filters.Contains(j)) {
				continue;
			}

			SheetDataLoader loader = Loaders [j];

			if (loader.SheetLoader == null) {
				Debug.LogError("Select the target sheet loader object for: " + loader.SheetNames[0]);
				continue;
			}

			if (!(loader.SheetLoader is ISheetDataLoader)) {
				Debug.LogError("Rhe target sheet loader object doesn't implement ISheetDataLoader for: " + loader.SheetNames[0]);
				continue;
			}

			// HadError is reported but no request is queued, so the counter is unaffected.
			if (loader.SheetNames.Length == 0) {
				((ISheetDataLoader)loader.SheetLoader).HadError();
				Debug.LogError("Enter the sheet name.");
				continue;
			}

			for (int i = 0; i < loader.SheetNames.Length; ++i) {
				if (string.IsNullOrEmpty(loader.SheetNames [i])) {
					((ISheetDataLoader)loader.SheetLoader).HadError();
					Debug.LogError("Enter the sheet name.");
				} else {
					GetData((ISheetDataLoader)loader.SheetLoader, loader.SheetNames [i]);
				}
			}
		}
	}

	private List<int> GetFilters() {
		List<int> filters = new List<int> ();

		// Outside the editor the list is always empty, so every loader is processed.
		if (!Application.isEditor) {
			return filters;
		}

		string[] subFilters = Filter.Split(',');
		foreach (string subFilter in subFilters) {
			int idx;
			// Entries that fail to parse, such as "a", are skipped; " 2" parses because
			// surrounding whitespace is allowed.
			if (int.TryParse(subFilter, out idx)) {
				filters.Add(idx);
			}
		}

		return filters;
	}

	private void GetData(ISheetDataLoader loader, string sheetName)
	{
		// Counted before queuing so that IsDone turns false at once.
		++numNeededItems;
		string connectionString = webServiceUrl + "?ssid=" + spreadsheetId + "&sheet=" + sheetName + "&pass=" + password + "&action=GetData";
		WWW www = null;

		// The request is created in the start action and captured, so the done predicate must
		// guard against it still being null.
		JobScheduler.Add (() => {
			Debug.Log("Connecting to webservice on " + webServiceUrl + " for sheet: " + sheetName);
			www = new WWW(connectionString);
		},
		() => {
			return www != null && www.isDone;
		},
		() => {
			LoadDataFromWebRequest(loader, sheetName, www);
		});
	}

	private void LoadDataFromWebRequest(ISheetDataLoader loader, string sheetName, WWW www) {
		float startTime = 0;

		// If completion runs before the request finished, the sheet is counted as failed.
		if (!www.isDone)
		{
			CurrentStatus = "Max wait time reached, connection aborted for: " + sheetName;

			--numNeededItems;
			loader.HadError();
			CallDoneCallback();

			Debug.Log(CurrentStatus);

			return;
		}

		if (!string.IsNullOrEmpty(www.error))
		{
			CurrentStatus = www.error + ": " + sheetName;

			--numNeededItems;
			loader.HadError();
			CallDoneCallback();

			Debug.LogError(CurrentStatus);

			return;
		}

		string jsonString = www.text;

		Debug.Log(startTime + " : " + jsonString);

		CurrentStatus = "Parsing data...";

		// A wrong password comes back as a quoted JSON string, which is matched literally before
		// any parsing.
		if (jsonString == "\"Incorrect Password.\"")
		{
			CurrentStatus = "Connection error: Incorrect Password.";

			--numNeededItems;
			loader.HadError();
			CallDoneCallback();

			Debug.LogError(CurrentStatus);

			return;
		}

		JsonData[] items;

		try
		{
			// A top-level JSON array is expected; anything else throws and is treated as a parse
			// failure.
			items = JsonMapper.ToObject<JsonData[]>(jsonString);
		}
		catch
		{
			CurrentStatus = "Data error: could not parse retrieved data as json for sheet: " + sheetName;

			--numNeededItems;
			loader.HadError();
			CallDoneCallback();

			Debug.LogError(CurrentStatus);

			return;
		}

		loader.Load(items);

		--numNeededItems;

		// Flushing happens only when the last outstanding request succeeds; for three sheets the
		// count goes 3, 2, 1, 0, and the third success flushes.
		if (numNeededItems == 0)
		{
			CurrentStatus = "Data Retrieved!";
			FlushData();
		}

		CallDoneCallback();
	}

	private void FlushData() {
		// Flush the imported data.
		List<int> filters = GetFilters();

		// The first pass flushes every selected loader before the second pass runs any PostProcess
		// or SaveData.
		for (int i = 0; i < Loaders.Length; ++i)
		{
			if (filters.Count > 0 && !filters.Contains(i)) {
				continue;
			}

			SheetDataLoader loader = Loaders[i];
			((ISheetDataLoader)loader.SheetLoader).FlushData();
		}

		for (int i = 0; i < Loaders.Length; ++i)
		{
			if (filters.Count > 0 && !filters.Contains(i)) {
				continue;
			}

			SheetDataLoader loader = Loaders[i];
			((ISheetDataLoader)loader.SheetLoader).PostProcess();
			((ISheetDataLoader)loader.SheetLoader).SaveData();
		}
	}

	private void CallDoneCallback() {
		if (numNeededItems == 0 && doneCallback != null) {
			doneCallback();

			// Dispose of the callback.
			doneCallback = null;
		}
	}

	// Send data back to the web service so the data
	// is saved or updated on the google spreadsheet.
	public void SaveDataOnTheCloud(string sheetName, string key, string value)
	{
		SendData(sheetName, key, value);
	}

	void SendData(string sheetName, string key, string value)
	{		
		string connectionString = webServiceUrl + "?ssid=" + spreadsheetId + "&sheet=" + sheetName + "&pass=" + password + "&val1=" + key + "&val2=" + WWW.EscapeURL(value) + "&action=SetData";
		WWW www = new WWW(connectionString);

		// The result is only logged; numNeededItems and doneCallback are not involved.
		ContinuationManager.Add(
			() => www.isDone,
			() => {
				if(www.isDone && string.IsNullOrEmpty(www.error))
				{
					Debug.Log("SentData! key: " + key + ", value: " + value);
				}
				else
				{
					Debug.LogWarning("SentData error: " + www.error);
				}
			},
			float.MaxValue
		);
	}

	public static GoogleDataConnector Instance
	{
		get
		{
			if (instance == null)
			{
				// Loaded or created on first access, then reused.
				instance = DataAssetManager.LoadOrCreateDataAsset<GoogleDataConnector>(AssetName);
			}

			return instance;
		}
	}
}
