/// <summary>
/// Reads localized strings whose keys are a fixed prefix plus a number.
/// </summary>
public class LocalizedTextCollection
{
	public LocalizedTextCollection(string prefix)
	{
		this.prefix = prefix;
	}

	/// <summary>
	/// The index is zero-based but keys are one-based, so index 0 with prefix P reads key "P1".
	/// </summary>
	public string this[int index] => TextDatabase.GetLocalizedText(prefix + (index + 1));

	private string prefix;
}
