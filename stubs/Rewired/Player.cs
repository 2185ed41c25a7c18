// Stands in for the input package's Player: reads the action state the host sets through ReInput, filtered by the map categories the code enables.
using System.Collections.Generic;

namespace Rewired
{
	public class Player
	{
		private readonly ControllerHelper controllerHelper;

		internal Player(int id, string name)
		{
			this.id = id;
			this.name = name;
			controllerHelper = new ControllerHelper(this);
		}

		public int id { get; private set; }
		public string name { get; private set; }
		public string descriptiveName { get { return name; } }
		public bool isPlaying { get; set; } = true;
		public ControllerHelper controllers { get { return controllerHelper; } }

		public bool GetButton(string actionName) { return GetButton(ReInput.ActionId(actionName)); }
		public bool GetButtonDown(string actionName) { return GetButtonDown(ReInput.ActionId(actionName)); }
		public bool GetButtonUp(string actionName) { return GetButtonUp(ReInput.ActionId(actionName)); }
		public bool GetNegativeButton(string actionName) { return GetNegativeButton(ReInput.ActionId(actionName)); }
		public float GetAxis(string actionName) { return GetAxis(ReInput.ActionId(actionName)); }
		public float GetAxisRaw(string actionName) { return GetAxisRaw(ReInput.ActionId(actionName)); }

		/// <summary>Held, or an axis action pushed to the positive side.</summary>
		public bool GetButton(int actionId)
		{
			return IsActive(actionId) && (ReInput.IsHeld(actionId) || ReInput.AxisValue(actionId) > 0f);
		}

		public bool GetButtonDown(int actionId)
		{
			return IsActive(actionId) && ReInput.IsDown(actionId);
		}

		public bool GetButtonUp(int actionId)
		{
			return IsActive(actionId) && ReInput.IsUp(actionId);
		}

		/// <summary>An axis action pushed to the negative side.</summary>
		public bool GetNegativeButton(int actionId)
		{
			return IsActive(actionId) && ReInput.AxisValue(actionId) < 0f;
		}

		public float GetAxis(int actionId)
		{
			return IsActive(actionId) ? ReInput.AxisValue(actionId) : 0f;
		}

		public float GetAxisRaw(int actionId)
		{
			// Returns the same value as GetAxis here; Rewired's GetAxisRaw returns the value
			// without the action's input behavior applied.
			return GetAxis(actionId);
		}

		public bool GetAnyButton()
		{
			foreach (int actionId in ReInput.HeldActions())
			{
				if (IsActive(actionId))
				{
					return true;
				}
			}
			return false;
		}

		public bool GetAnyButtonDown()
		{
			foreach (int actionId in ReInput.DownActions())
			{
				if (IsActive(actionId))
				{
					return true;
				}
			}
			return false;
		}

		public bool GetAnyButtonUp()
		{
			foreach (int actionId in ReInput.UpActions())
			{
				if (IsActive(actionId))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Vibrates every connected joystick here; Rewired's Player vibrates only the joysticks
		/// assigned to that player.
		/// </summary>
		public void SetVibration(int motorIndex, float motorLevel)
		{
			foreach (var joystick in ReInput.controllers.Joysticks)
			{
				joystick.SetVibration(motorIndex, motorLevel);
			}
		}

		public void SetVibration(int motorIndex, float motorLevel, float duration)
		{
			foreach (var joystick in ReInput.controllers.Joysticks)
			{
				joystick.SetVibration(motorIndex, motorLevel, duration);
			}
		}

		public void StopVibration()
		{
			foreach (var joystick in ReInput.controllers.Joysticks)
			{
				joystick.StopVibration();
			}
		}

		/// <summary>An action counts when its category's maps are enabled for the kind of device last used
		/// (keyboard or mouse count together).</summary>
		private bool IsActive(int actionId)
		{
			string category = ReInput.CategoryOf(actionId);
			var last = ReInput.controllers.GetLastActiveController();
			// Only the kind of device last used is consulted here, unlike Rewired, which combines
			// input from all of the player's controllers whose maps are enabled.
			if (last != null && last.type == ControllerType.Joystick)
			{
				return controllerHelper.maps.IsEnabled(ControllerType.Joystick, category);
			}
			return controllerHelper.maps.IsEnabled(ControllerType.Keyboard, category)
				|| controllerHelper.maps.IsEnabled(ControllerType.Mouse, category);
		}

		/// <summary>The player's devices: the keyboard, the mouse and every connected joystick.</summary>
		public sealed class ControllerHelper
		{
			private readonly MapHelper mapHelper = new MapHelper();

			internal ControllerHelper(Player player)
			{
			}

			public MapHelper maps { get { return mapHelper; } }
			/// <summary>
			/// Fixed true here; in Rewired these tell whether a keyboard or mouse is assigned to
			/// the player.
			/// </summary>
			public bool hasKeyboard { get { return true; } }
			public bool hasMouse { get { return true; } }
			public Keyboard Keyboard { get { return ReInput.controllers.Keyboard; } }
			public Mouse Mouse { get { return ReInput.controllers.Mouse; } }
			public int joystickCount { get { return ReInput.controllers.joystickCount; } }
			public IList<Joystick> Joysticks { get { return ReInput.controllers.Joysticks; } }
			public int controllerCount { get { return 2 + joystickCount; } }

			public Controller GetLastActiveController()
			{
				return ReInput.controllers.GetLastActiveController();
			}

			public bool ContainsController(Controller controller)
			{
				// Any connected controller counts here, while Rewired checks whether the
				// controller is assigned to this player.
				return controller != null && controller.isConnected;
			}

			/// <summary>Which map categories are enabled, per kind of device. All are enabled at first.</summary>
			public sealed class MapHelper
			{
				private readonly Dictionary<string, bool> enabledByTypeAndCategory = new Dictionary<string, bool>();
				private bool allEnabled = true;

				internal MapHelper()
				{
				}

				public void SetMapsEnabled(bool state, string categoryName)
				{
					SetMapsEnabled(state, ControllerType.Keyboard, categoryName);
					SetMapsEnabled(state, ControllerType.Mouse, categoryName);
					SetMapsEnabled(state, ControllerType.Joystick, categoryName);
				}

				/// <summary>
				/// The layout name is ignored here; Rewired changes only the maps of that layout.
				/// </summary>
				public void SetMapsEnabled(bool state, string categoryName, string layoutName)
				{
					SetMapsEnabled(state, categoryName);
				}

				public void SetMapsEnabled(bool state, int categoryId)
				{
					SetMapsEnabled(state, ReInput.mapping.GetMapCategoryName(categoryId));
				}

				public void SetMapsEnabled(bool state, ControllerType controllerType, string categoryName)
				{
					enabledByTypeAndCategory[Key(controllerType, categoryName)] = state;
				}

				public void SetMapsEnabled(bool state, ControllerType controllerType, string categoryName, string layoutName)
				{
					SetMapsEnabled(state, controllerType, categoryName);
				}

				public void SetAllMapsEnabled(bool state)
				{
					enabledByTypeAndCategory.Clear();
					allEnabled = state;
				}

				public void SetAllMapsEnabled(bool state, ControllerType controllerType)
				{
					var keys = new List<string>(enabledByTypeAndCategory.Keys);
					foreach (var key in keys)
					{
						if (key.StartsWith(controllerType + "/", System.StringComparison.Ordinal))
						{
							enabledByTypeAndCategory[key] = state;
						}
					}
					foreach (var category in ReInput.mapping.CategoryNames())
					{
						enabledByTypeAndCategory[Key(controllerType, category)] = state;
					}
				}

				/// <summary>For the host and tests: whether a category's maps are enabled for a kind of device.</summary>
				public bool IsEnabled(ControllerType controllerType, string categoryName)
				{
					bool state;
					return enabledByTypeAndCategory.TryGetValue(Key(controllerType, categoryName), out state) ? state : allEnabled;
				}

				private static string Key(ControllerType controllerType, string categoryName)
				{
					return controllerType + "/" + (categoryName ?? ReInput.DefaultCategory);
				}
			}
		}
	}
}
