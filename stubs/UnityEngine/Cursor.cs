// Stands in for the engine's Cursor: the system pointer's visibility, lock state and image, stored only.
namespace UnityEngine
{
	public enum CursorLockMode
	{
		None = 0,
		Locked = 1,
		Confined = 2
	}

	public enum CursorMode
	{
		Auto = 0,
		ForceSoftware = 1
	}

	public static class Cursor
	{
		public static bool visible { get; set; } = true;
		public static CursorLockMode lockState { get; set; }

		/// <summary>The last image set (null: the system cursor) and its hot spot.</summary>
		public static Texture2D texture { get; private set; }
		public static Vector2 hotspot { get; private set; }

		public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode)
		{
			Cursor.texture = texture;
			Cursor.hotspot = hotspot;
		}
	}
}
