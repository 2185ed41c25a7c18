// Stands in for the input package's ControllerStatusChangedEventArgs: which device was connected or disconnected.
namespace Rewired
{
	public class ControllerStatusChangedEventArgs : System.EventArgs
	{
		public ControllerStatusChangedEventArgs(string name, int controllerId, ControllerType controllerType)
		{
			this.name = name;
			this.controllerId = controllerId;
			this.controllerType = controllerType;
		}

		public string name { get; private set; }
		public int controllerId { get; private set; }
		public ControllerType controllerType { get; private set; }

		public Controller controller
		{
			get
			{
				switch (controllerType)
				{
					case ControllerType.Keyboard: return ReInput.controllers.Keyboard;
					case ControllerType.Mouse: return ReInput.controllers.Mouse;
					case ControllerType.Joystick: return ReInput.controllers.GetJoystick(controllerId);
					default: return null;
				}
			}
		}
	}
}
