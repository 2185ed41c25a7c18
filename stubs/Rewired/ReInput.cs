// Stands in for the input package's ReInput: players, devices and actions, with the action state the host sets (nothing is pressed unless it says so); per-frame state is cleared by EndFrame.
using System;
using System.Collections.Generic;

namespace Rewired
{
	public static class ReInput
	{
		internal const string DefaultCategory = "Default";
		private const int SystemPlayerId = 9999999;

		private static readonly object gate = new object();

		private static readonly Dictionary<string, int> actionIds = new Dictionary<string, int>(StringComparer.Ordinal);
		private static readonly List<InputAction> actions = new List<InputAction>();
		private static readonly Dictionary<int, string> actionCategories = new Dictionary<int, string>();
		private static readonly List<string> categories = new List<string> { DefaultCategory };

		private static readonly HashSet<int> held = new HashSet<int>();
		private static readonly HashSet<int> down = new HashSet<int>();
		private static readonly HashSet<int> up = new HashSet<int>();
		private static readonly HashSet<int> toRelease = new HashSet<int>();
		private static readonly Dictionary<int, float> axes = new Dictionary<int, float>();

		private static readonly Dictionary<int, Player> playersById = new Dictionary<int, Player>();
		private static readonly Keyboard keyboard = new Keyboard();
		private static readonly Mouse mouse = new Mouse();
		private static readonly List<Joystick> joysticks = new List<Joystick>();
		private static int nextJoystickId;
		private static Controller lastActive = mouse;

		private static readonly PlayerHelper playerHelper = new PlayerHelper();
		private static readonly ControllerHelper controllerHelper = new ControllerHelper();
		private static readonly MappingHelper mappingHelper = new MappingHelper();

		public static event Action<ControllerStatusChangedEventArgs> ControllerConnectedEvent;
		public static event Action<ControllerStatusChangedEventArgs> ControllerPreDisconnectEvent;
		public static event Action<ControllerStatusChangedEventArgs> ControllerDisconnectedEvent;

		public static bool isReady { get { return true; } }
		public static PlayerHelper players { get { return playerHelper; } }
		public static ControllerHelper controllers { get { return controllerHelper; } }
		public static MappingHelper mapping { get { return mappingHelper; } }

		#region Host setters

		/// <summary>Host: holds or releases an action. Going down or up is reported until the frame ends.</summary>
		public static void SetButton(string action, bool pressed)
		{
			SetButton(ActionId(action), pressed);
		}

		public static void SetButton(int actionId, bool pressed)
		{
			if (actionId < 0)
			{
				return;
			}
			if (pressed)
			{
				toRelease.Remove(actionId);
				if (held.Add(actionId))
				{
					down.Add(actionId);
				}
			}
			else if (held.Remove(actionId))
			{
				up.Add(actionId);
			}
		}

		/// <summary>Host: presses an action for one frame; it is released when that frame ends.</summary>
		public static void PressButton(string action)
		{
			int id = ActionId(action);
			SetButton(id, true);
			if (id >= 0)
			{
				toRelease.Add(id);
			}
		}

		/// <summary>Host: the value of an axis action (-1 to 1), kept until changed.</summary>
		public static void SetAxis(string action, float value)
		{
			SetAxis(ActionId(action), value);
		}

		public static void SetAxis(int actionId, float value)
		{
			if (actionId >= 0)
			{
				axes[actionId] = value;
			}
		}

		/// <summary>Host: puts an action in a map category (actions start in "Default"), so enabling or
		/// disabling that category's maps turns the action on or off.</summary>
		public static void SetActionCategory(string action, string category)
		{
			int id = ActionId(action);
			if (id < 0)
			{
				return;
			}
			category = string.IsNullOrEmpty(category) ? DefaultCategory : category;
			actionCategories[id] = category;
			mappingHelper.GetMapCategoryId(category);
		}

		/// <summary>Host: the kind of device used last (a joystick is connected first if none is).</summary>
		public static void SetLastActiveController(ControllerType type)
		{
			switch (type)
			{
				case ControllerType.Keyboard:
					lastActive = keyboard;
					break;
				case ControllerType.Joystick:
					lastActive = joysticks.Count > 0 ? joysticks[0] : ConnectJoystick("Gamepad");
					break;
				default:
					lastActive = mouse;
					break;
			}
		}

		/// <summary>Host: connects a joystick and raises ControllerConnectedEvent.</summary>
		public static Joystick ConnectJoystick(string name)
		{
			var joystick = new Joystick(nextJoystickId++, string.IsNullOrEmpty(name) ? "Gamepad" : name);
			joysticks.Add(joystick);
			var handler = ControllerConnectedEvent;
			if (handler != null)
			{
				handler(new ControllerStatusChangedEventArgs(joystick.name, joystick.id, ControllerType.Joystick));
			}
			return joystick;
		}

		/// <summary>Host: disconnects a joystick (the mouse becomes the last used device if it was) and raises
		/// ControllerPreDisconnectEvent and ControllerDisconnectedEvent.</summary>
		public static void DisconnectJoystick(Joystick joystick)
		{
			if (joystick == null || !joysticks.Contains(joystick))
			{
				return;
			}
			var args = new ControllerStatusChangedEventArgs(joystick.name, joystick.id, ControllerType.Joystick);
			var pre = ControllerPreDisconnectEvent;
			if (pre != null)
			{
				pre(args);
			}
			joysticks.Remove(joystick);
			joystick.isConnected = false;
			if (ReferenceEquals(lastActive, joystick))
			{
				lastActive = mouse;
			}
			var handler = ControllerDisconnectedEvent;
			if (handler != null)
			{
				handler(args);
			}
		}

		/// <summary>
		/// The frame loop calls this at the end of each frame: clears this frame's downs and ups and
		/// releases what was pressed for one frame (its up shows next frame).
		/// </summary>
		public static void EndFrame()
		{
			down.Clear();
			up.Clear();
			foreach (int id in toRelease)
			{
				if (held.Remove(id))
				{
					up.Add(id);
				}
			}
			toRelease.Clear();
		}

		#endregion

		#region State read by the players and devices

		/// <summary>The id of a named action, given the next free id the first time the name is seen.</summary>
		internal static int ActionId(string action)
		{
			if (action == null)
			{
				return -1;
			}
			lock (gate)
			{
				int id;
				if (!actionIds.TryGetValue(action, out id))
				{
					id = actions.Count;
					actionIds[action] = id;
					actions.Add(new InputAction(id, action));
				}
				return id;
			}
		}

		internal static InputAction ActionById(int id)
		{
			lock (gate)
			{
				return id >= 0 && id < actions.Count ? actions[id] : null;
			}
		}

		internal static string CategoryOf(int actionId)
		{
			string category;
			return actionCategories.TryGetValue(actionId, out category) ? category : DefaultCategory;
		}

		internal static bool IsHeld(int actionId) { return held.Contains(actionId); }
		internal static bool IsDown(int actionId) { return down.Contains(actionId); }
		internal static bool IsUp(int actionId) { return up.Contains(actionId); }

		internal static float AxisValue(int actionId)
		{
			float value;
			return axes.TryGetValue(actionId, out value) ? value : 0f;
		}

		internal static int[] HeldActions() { return ToArray(held); }
		internal static int[] DownActions() { return ToArray(down); }
		internal static int[] UpActions() { return ToArray(up); }

		internal static bool AnyButtonHeld() { return held.Count > 0; }
		internal static bool AnyButtonDown() { return down.Count > 0; }
		internal static bool AnyButtonUp() { return up.Count > 0; }

		internal static bool IsLastActive(Controller controller)
		{
			return ReferenceEquals(lastActive, controller);
		}

		private static int[] ToArray(HashSet<int> set)
		{
			var result = new int[set.Count];
			set.CopyTo(result);
			return result;
		}

		#endregion

		/// <summary>The players, made when first asked for ("Player0", "Player1", ...).</summary>
		public sealed class PlayerHelper
		{
			internal PlayerHelper()
			{
			}

			public int playerCount
			{
				get
				{
					GetPlayer(0);
					int count = 0;
					foreach (var id in playersById.Keys)
					{
						if (id != SystemPlayerId)
						{
							count++;
						}
					}
					return count;
				}
			}

			public IList<Player> Players
			{
				get
				{
					GetPlayer(0);
					var ids = new List<int>(playersById.Keys);
					ids.Sort();
					var list = new List<Player>();
					foreach (int id in ids)
					{
						if (id != SystemPlayerId)
						{
							list.Add(playersById[id]);
						}
					}
					return list.AsReadOnly();
				}
			}

			public IList<Player> AllPlayers
			{
				get
				{
					var list = new List<Player>(Players);
					list.Add(GetSystemPlayer());
					return list.AsReadOnly();
				}
			}

			public Player GetPlayer(int playerId)
			{
				if (playerId < 0)
				{
					return null;
				}
				Player player;
				if (!playersById.TryGetValue(playerId, out player))
				{
					player = new Player(playerId, playerId == SystemPlayerId ? "SYSTEM" : "Player" + playerId);
					playersById[playerId] = player;
				}
				return player;
			}

			public Player GetPlayer(string name)
			{
				GetPlayer(0);
				foreach (var player in playersById.Values)
				{
					if (player.name == name)
					{
						return player;
					}
				}
				int id;
				if (name != null && name.StartsWith("Player", StringComparison.Ordinal) && int.TryParse(name.Substring(6), out id))
				{
					return GetPlayer(id);
				}
				return null;
			}

			public Player GetSystemPlayer()
			{
				return GetPlayer(SystemPlayerId);
			}
		}

		/// <summary>The devices: one keyboard, one mouse and the joysticks the host connects.</summary>
		public sealed class ControllerHelper
		{
			internal ControllerHelper()
			{
			}

			public Keyboard Keyboard { get { return keyboard; } }
			public Mouse Mouse { get { return mouse; } }
			public int joystickCount { get { return joysticks.Count; } }
			public IList<Joystick> Joysticks { get { return joysticks.AsReadOnly(); } }
			public int controllerCount { get { return 2 + joysticks.Count; } }

			public Joystick GetJoystick(int joystickId)
			{
				foreach (var joystick in joysticks)
				{
					if (joystick.id == joystickId)
					{
						return joystick;
					}
				}
				return null;
			}

			/// <summary>The device the host last said was used; the mouse until it says otherwise.</summary>
			public Controller GetLastActiveController()
			{
				return lastActive;
			}

			public ControllerType GetLastActiveControllerType()
			{
				return lastActive.type;
			}

			public bool GetAnyButton() { return AnyButtonHeld(); }
			public bool GetAnyButtonDown() { return AnyButtonDown(); }
			public bool GetAnyButtonUp() { return AnyButtonUp(); }
		}

		/// <summary>The actions and map categories by name and id.</summary>
		public sealed class MappingHelper
		{
			internal MappingHelper()
			{
			}

			public IList<InputAction> Actions
			{
				get
				{
					lock (gate)
					{
						return new List<InputAction>(actions).AsReadOnly();
					}
				}
			}

			public int GetActionId(string actionName)
			{
				return ActionId(actionName);
			}

			public InputAction GetAction(string actionName)
			{
				return ActionById(ActionId(actionName));
			}

			public InputAction GetAction(int actionId)
			{
				return ActionById(actionId);
			}

			public int GetMapCategoryId(string categoryName)
			{
				if (categoryName == null)
				{
					return -1;
				}
				int index = categories.IndexOf(categoryName);
				if (index < 0)
				{
					categories.Add(categoryName);
					index = categories.Count - 1;
				}
				return index;
			}

			internal string GetMapCategoryName(int categoryId)
			{
				return categoryId >= 0 && categoryId < categories.Count ? categories[categoryId] : null;
			}

			internal IList<string> CategoryNames()
			{
				return categories.ToArray();
			}
		}
	}
}
