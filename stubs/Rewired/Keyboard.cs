// Stands in for the input package's Keyboard controller.
namespace Rewired
{
	public sealed class Keyboard : Controller
	{
		internal Keyboard()
			: base(0, "Keyboard", ControllerType.Keyboard)
		{
		}
	}
}
