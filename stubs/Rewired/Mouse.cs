// Stands in for the input package's Mouse controller; its position is the engine Input's mouse position.
namespace Rewired
{
	public sealed class Mouse : ControllerWithAxes
	{
		internal Mouse()
			: base(0, "Mouse", ControllerType.Mouse)
		{
		}

		public UnityEngine.Vector2 screenPosition
		{
			get
			{
				var p = UnityEngine.Input.mousePosition;
				return new UnityEngine.Vector2(p.x, p.y);
			}
		}
	}
}
