// Stands in for the input package's ControllerWithAxes: a device with axes as well as buttons.
namespace Rewired
{
	public abstract class ControllerWithAxes : Controller
	{
		protected ControllerWithAxes(int id, string name, ControllerType type)
			: base(id, name, type)
		{
		}
	}
}
