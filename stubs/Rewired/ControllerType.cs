// Stands in for the input package's ControllerType: the kinds of input device.
namespace Rewired
{
	public enum ControllerType
	{
		Keyboard = 0,
		Mouse = 1,
		Joystick = 2,
		Custom = 20
	}
}
