// Stands in for the engine's QualitySettings: rendering quality values, stored only.
namespace UnityEngine
{
	public static class QualitySettings
	{
		/// <summary>
		/// Fixed names and a starting level of 3 are used; Unity takes both from the project's
		/// quality settings.
		/// </summary>
		private static readonly string[] levelNames = { "Very Low", "Low", "Medium", "High", "Very High", "Ultra" };
		private static int level = 3;

		public static int vSyncCount { get; set; } = 1;
		public static int antiAliasing { get; set; }
		public static int masterTextureLimit { get; set; }
		public static int globalTextureMipmapLimit { get { return masterTextureLimit; } set { masterTextureLimit = value; } }
		public static string[] names { get { return (string[])levelNames.Clone(); } }

		public static int GetQualityLevel()
		{
			return level;
		}

		public static void SetQualityLevel(int index)
		{
			SetQualityLevel(index, true);
		}

		public static void SetQualityLevel(int index, bool applyExpensiveChanges)
		{
			level = Mathf.Clamp(index, 0, levelNames.Length - 1);
		}
	}
}
