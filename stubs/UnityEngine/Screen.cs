// Stands in for the engine's Screen: a window of a stored size and mode (no real display).
namespace UnityEngine
{
	public static class Screen
	{
		private static readonly int[,] sizes =
		{
			{ 1280, 720 }, { 1366, 768 }, { 1600, 900 }, { 1920, 1080 }, { 2560, 1440 }
		};

		private static int currentWidth = 1920;
		private static int currentHeight = 1080;

		public static int width { get { return currentWidth; } }
		public static int height { get { return currentHeight; } }
		public static bool fullScreen { get; set; } = true;
		public static float dpi { get { return 96f; } }

		/// <summary>The display's own size, which changing the window size leaves alone.</summary>
		public static Resolution currentResolution
		{
			get { return new Resolution { width = 1920, height = 1080, refreshRate = 60 }; }
		}

		/// <summary>The sizes the display offers, smallest first, as the engine lists them.</summary>
		public static Resolution[] resolutions
		{
			get
			{
				var list = new Resolution[sizes.GetLength(0)];
				for (int i = 0; i < list.Length; i++)
				{
					list[i] = new Resolution { width = sizes[i, 0], height = sizes[i, 1], refreshRate = 60 };
				}
				return list;
			}
		}

		public static void SetResolution(int width, int height, bool fullscreen)
		{
			if (width > 0 && height > 0)
			{
				currentWidth = width;
				currentHeight = height;
			}
			fullScreen = fullscreen;
		}

		public static void SetResolution(int width, int height, bool fullscreen, int preferredRefreshRate)
		{
			SetResolution(width, height, fullscreen);
		}
	}
}
