// Stands in for the engine's RuntimeAnimatorController: a blank placeholder asset (animation data is art and is never shipped).
namespace UnityEngine
{
	public class RuntimeAnimatorController : Object
	{
		public RuntimeAnimatorController()
		{
		}
	}
}
