// Stands in for the engine's SystemLanguage: the languages the game names, with the engine's values.
namespace UnityEngine
{
	public enum SystemLanguage
	{
		English = 10,
		French = 14,
		German = 15,
		Russian = 30
	}
}
