/*
 * Generic asset that stores loaded rows in Items and imports new rows through ISheetDataLoader.
 * During an import, Load is called for each batch of JSON rows and adds them to a pending list.
 * FlushData then commits that list to Items, or DiscardUnflushedData drops it. HadError marks the
 * import so that the next flush is skipped. Id lookups use a dictionary built lazily from Items,
 * which is reset whenever Load runs.
 */
using LitJson;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A base class for all databases.
/// </summary>
public class BaseDatabase<TDatabase, TData> : ScriptableObject, ISheetDataLoader where TDatabase : ScriptableObject where TData : BaseData, new()
{
	#region Public Fields

	/// <summary>
	/// All the database items.
	/// </summary>
	public TData[] Items;

	#endregion

	#region Private Fields

	/// <summary>
	/// Id index over Items. Null means it is rebuilt on the next lookup.
	/// </summary>
	private Dictionary<string, TData> dic;
	private bool hadError;
	/// <summary>
	/// Rows waiting for FlushData. It is null after a flush or a discard until the next Load.
	/// </summary>
	private List<TData> loadingList = new List<TData>();

	#endregion

	#region ISheetDataLoader implementation

	/// <summary>
	/// Loads the specified data.
	/// </summary>
	void ISheetDataLoader.Load(JsonData[] data)
	{
		// The list may have been discarded or flushed, so we need to re-create it.
		if (loadingList == null)
		{
			loadingList = new List<TData>();
		}

		for (int i = 0; i < data.Length; ++i)
		{
			var item = new TData();
			item.Load(data[i]);
			
			if (!string.IsNullOrEmpty(item.Id))
			{
				TData existing;
				// When the id already exists, the existing instance goes into the pending list
				// after ReflectionUtils.ShallowCopy. The freshly loaded object is not added.
				if (TryGetValue(item.Id, out existing))
				{
					ReflectionUtils.ShallowCopy(item, existing);
					loadingList.Add(existing);
				}
				else
				{
					loadingList.Add(item);
				}
			}
		}

		// Reset so that the next lookup reindexes.
		dic = null;
	}

	/// <summary>
	/// Called when an error occurs while reading the data.
	/// </summary>
	void ISheetDataLoader.HadError()
	{
		hadError = true;
	}

	/// <summary>
	/// Flush the cached data into the database
	/// </summary>
	void ISheetDataLoader.FlushData()
	{
		// Don't commit the list if there was an error.
		if (hadError)
		{
			// The error flag is consumed here. The pending list is kept, so the next Load appends
			// to it.
			hadError = false;
			return;
		}

		if (loadingList != null && loadingList.Count > 0)
		{
			// An empty pending list leaves the previous Items in place instead of clearing them.
			Items = loadingList.ToArray();
		}

		loadingList = null;
	}

	/// <summary>
	/// Discard to unflushed (cached) data.
	/// </summary>
	void ISheetDataLoader.DiscardUnflushedData()
	{
		hadError = false;

		if (loadingList != null)
		{
			loadingList.Clear();
		}
		loadingList = null;
	}

	/// <summary>
	/// This gets called once after calling import and all the tables have been processed.
	/// It gives us a chance to cross-reference our database against each other
	/// now that all the tables are defined.
	/// </summary>
	void ISheetDataLoader.PostProcess()
	{
		DoPostProcess();
	}

	/// <summary>
	/// Saves the data asset.
	/// </summary>
	void ISheetDataLoader.SaveData()
	{
		DataAssetManager.SaveAsset(this as TDatabase);
	}

	#endregion

	#region Public Indexers

	/// <summary>
	/// Gets an item given a certain id.
	/// </summary>
	public TData this[string id]
	{
		get
		{
			TData result;
			
			if (!TryGetValue(id, out result))
			{
				
				// Logs an error and returns null instead of throwing, so callers must test the
				// result, as CrimeDatabase's post-process does.
				Debug.LogError("No item with the ID: '" + id + "' of type '" + typeof(TData).Name + "' exists.");
				return null;
			}
			
			return result;
		}
	}

	#endregion

	#region Public Methods

	/// <summary>
	/// Tries to get an item from the database given an Id.
	/// </summary>
	public bool TryGetValue(string id, out TData value)
	{
		if (dic == null)
		{
			dic = new Dictionary<string, TData>();
			if (Items != null)
			{
				foreach (var item in Items)
				{
					// With duplicate ids, the later item in Items wins.
					dic[item.Id] = item;
				}
			}
		}

		if (!dic.TryGetValue(id, out value))
		{
			return false;
		}

		return true;
	}

	#endregion

	#region Protected Methods

	/// <summary>
	/// Performs a postprocess on the objects after the loading.
	/// Derived classes can override this method.
	/// </summary>
	protected virtual void DoPostProcess()
	{
	}

	#endregion
}
