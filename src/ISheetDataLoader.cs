using LitJson;

/// <summary>
/// An asset that GoogleDataConnector fills from sheets. Rows are loaded into a pending list and
/// only committed by FlushData, so an error in any sheet leaves the asset as it was.
/// </summary>
public interface ISheetDataLoader
{
    /// <summary>
    /// Loads the rows of one sheet; called once per sheet of the loader.
    /// </summary>
    void Load(JsonData[] data);

    /// <summary>
    /// Called when a sheet could not be read, so that the next FlushData commits nothing.
    /// </summary>
    void HadError();

    /// <summary>
    /// Commits the rows loaded since the last flush or discard.
    /// </summary>
    void FlushData();

    /// <summary>
    /// Drops the rows loaded so far and any recorded error, before a new import starts.
    /// </summary>
    void DiscardUnflushedData();

    /// <summary>
    /// Called after every loader has been flushed, so data can be cross-referenced.
    /// </summary>
    void PostProcess();

    /// <summary>
    /// Stores the asset after PostProcess.
    /// </summary>
    void SaveData();
}
