/// <summary>
/// Builds localization keys from the torture type's enum name: "Torture" plus the name for the
/// title, with "Description" added for the description.
/// </summary>
public static class GangTortureTypesExtensions
{
	public static string GetTitle(this GangTortureTypes torture)
	{
		return TextDatabase.GetLocalizedText("Torture" + torture);
	}

	public static string GetDescription(this GangTortureTypes torture)
	{
		return TextDatabase.GetLocalizedText("Torture" + torture + "Description");
	}
}
