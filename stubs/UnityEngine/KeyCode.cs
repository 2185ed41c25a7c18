// Stands in for the engine's KeyCode: the keys and mouse buttons the game and Input use, with the engine's values.
namespace UnityEngine
{
	public enum KeyCode
	{
		None = 0,
		Tab = 9,
		F6 = 287,
		F7 = 288,
		F12 = 293,
		Mouse0 = 323,
		Mouse1 = 324,
		Mouse2 = 325,
		Mouse3 = 326,
		Mouse4 = 327,
		Mouse5 = 328,
		Mouse6 = 329
	}
}
