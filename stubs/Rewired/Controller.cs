// Stands in for the input package's Controller: one input device; the host says which is connected and which was used last.
namespace Rewired
{
	public abstract class Controller
	{
		protected Controller(int id, string name, ControllerType type)
		{
			this.id = id;
			this.name = name;
			hardwareName = name;
			this.type = type;
			isConnected = true;
			enabled = true;
		}

		public int id { get; private set; }
		public string name { get; private set; }
		public string hardwareName { get; private set; }
		public ControllerType type { get; private set; }
		public bool isConnected { get; internal set; }
		public bool enabled { get; set; }
		public string tag { get; set; }

		/// <summary>True while a button is held and this is the device last used.</summary>
		public bool GetAnyButton()
		{
			return ReInput.IsLastActive(this) && ReInput.AnyButtonHeld();
		}

		public bool GetAnyButtonDown()
		{
			return ReInput.IsLastActive(this) && ReInput.AnyButtonDown();
		}

		public bool GetAnyButtonUp()
		{
			return ReInput.IsLastActive(this) && ReInput.AnyButtonUp();
		}
	}
}
