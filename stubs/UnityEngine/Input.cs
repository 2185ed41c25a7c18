// Stands in for the engine's Input: key, mouse, axis and button state that the host sets (nothing is pressed unless it says so); per-frame state is cleared by EndFrame.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Input
	{
		private static readonly HashSet<KeyCode> heldKeys = new HashSet<KeyCode>();
		private static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
		private static readonly HashSet<KeyCode> keysUp = new HashSet<KeyCode>();
		private static readonly HashSet<KeyCode> keysToRelease = new HashSet<KeyCode>();

		private static readonly HashSet<string> heldButtons = new HashSet<string>();
		private static readonly HashSet<string> buttonsDown = new HashSet<string>();
		private static readonly HashSet<string> buttonsUp = new HashSet<string>();
		private static readonly HashSet<string> buttonsToRelease = new HashSet<string>();

		private static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		private static readonly Dictionary<string, KeyCode> keyNames = BuildKeyNames();

		private static Vector3 mousePositionValue;
		private static Vector2 scrollDelta;
		private static string typed = string.Empty;

		#region Engine members

		public static Vector3 mousePosition { get { return mousePositionValue; } }
		public static Vector2 mouseScrollDelta { get { return scrollDelta; } }
		public static bool mousePresent { get { return true; } }
		public static string inputString { get { return typed; } }
		public static int touchCount { get { return 0; } }
		public static bool touchSupported { get { return false; } }

		/// <summary>True while any key, mouse button or button is held.</summary>
		public static bool anyKey { get { return heldKeys.Count > 0 || heldButtons.Count > 0; } }

		/// <summary>True in the frame any key, mouse button or button went down.</summary>
		public static bool anyKeyDown { get { return keysDown.Count > 0 || buttonsDown.Count > 0; } }

		public static bool GetKey(KeyCode key) { return heldKeys.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return keysUp.Contains(key); }
		public static bool GetKey(string name) { return heldKeys.Contains(KeyFromName(name)); }
		public static bool GetKeyDown(string name) { return keysDown.Contains(KeyFromName(name)); }
		public static bool GetKeyUp(string name) { return keysUp.Contains(KeyFromName(name)); }

		public static bool GetMouseButton(int button) { return heldKeys.Contains(MouseKey(button)); }
		public static bool GetMouseButtonDown(int button) { return keysDown.Contains(MouseKey(button)); }
		public static bool GetMouseButtonUp(int button) { return keysUp.Contains(MouseKey(button)); }

		public static bool GetButton(string buttonName) { return buttonName != null && heldButtons.Contains(buttonName); }
		public static bool GetButtonDown(string buttonName) { return buttonName != null && buttonsDown.Contains(buttonName); }
		public static bool GetButtonUp(string buttonName) { return buttonName != null && buttonsUp.Contains(buttonName); }

		/// <summary>The value the host set for the axis (no smoothing); 0 if never set.</summary>
		public static float GetAxis(string axisName)
		{
			float value;
			return axisName != null && axes.TryGetValue(axisName, out value) ? value : 0f;
		}

		public static float GetAxisRaw(string axisName)
		{
			return GetAxis(axisName);
		}

		/// <summary>Releases everything, as the engine does when axes are reset.</summary>
		public static void ResetInputAxes()
		{
			foreach (var key in heldKeys)
			{
				keysUp.Add(key);
			}
			foreach (var button in heldButtons)
			{
				buttonsUp.Add(button);
			}
			heldKeys.Clear();
			heldButtons.Clear();
			keysToRelease.Clear();
			buttonsToRelease.Clear();
			axes.Clear();
		}

		#endregion

		#region Host setters

		/// <summary>Host: holds or releases a key. Going down or up is reported until the frame ends.</summary>
		public static void SetKey(KeyCode key, bool pressed)
		{
			if (pressed)
			{
				keysToRelease.Remove(key);
				if (heldKeys.Add(key))
				{
					keysDown.Add(key);
				}
			}
			else if (heldKeys.Remove(key))
			{
				keysUp.Add(key);
			}
		}

		/// <summary>Host: holds or releases a key given by its engine name ("f12", "tab", "mouse 0").</summary>
		public static void SetKey(string name, bool pressed)
		{
			SetKey(KeyFromName(name), pressed);
		}

		/// <summary>Host: presses a key for one frame; it is released when that frame ends.</summary>
		public static void PressKey(KeyCode key)
		{
			SetKey(key, true);
			keysToRelease.Add(key);
		}

		public static void SetMouseButton(int button, bool pressed)
		{
			SetKey(MouseKey(button), pressed);
		}

		/// <summary>Host: clicks a mouse button for one frame.</summary>
		public static void PressMouseButton(int button)
		{
			PressKey(MouseKey(button));
		}

		/// <summary>Host: the pointer position in screen pixels (origin at the lower left).</summary>
		public static void SetMousePosition(Vector3 position)
		{
			mousePositionValue = position;
		}

		/// <summary>Host: the wheel movement of the current frame.</summary>
		public static void SetMouseScrollDelta(Vector2 delta)
		{
			scrollDelta = delta;
		}

		/// <summary>Host: the characters typed in the current frame.</summary>
		public static void SetInputString(string text)
		{
			typed = text ?? string.Empty;
		}

		/// <summary>Host: a value for a named axis (e.g. "Horizontal"), kept until changed.</summary>
		public static void SetAxis(string axisName, float value)
		{
			if (axisName != null)
			{
				axes[axisName] = value;
			}
		}

		/// <summary>Host: holds or releases a named virtual button (e.g. "Submit").</summary>
		public static void SetButton(string buttonName, bool pressed)
		{
			if (buttonName == null)
			{
				return;
			}
			if (pressed)
			{
				buttonsToRelease.Remove(buttonName);
				if (heldButtons.Add(buttonName))
				{
					buttonsDown.Add(buttonName);
				}
			}
			else if (heldButtons.Remove(buttonName))
			{
				buttonsUp.Add(buttonName);
			}
		}

		/// <summary>Host: presses a named virtual button for one frame.</summary>
		public static void PressButton(string buttonName)
		{
			SetButton(buttonName, true);
			if (buttonName != null)
			{
				buttonsToRelease.Add(buttonName);
			}
		}

		/// <summary>
		/// The frame loop calls this at the end of each frame: clears this frame's downs, ups, wheel
		/// and typed text, and releases what was pressed for one frame (its up shows next frame).
		/// </summary>
		public static void EndFrame()
		{
			keysDown.Clear();
			keysUp.Clear();
			buttonsDown.Clear();
			buttonsUp.Clear();
			scrollDelta = new Vector2(0f, 0f);
			typed = string.Empty;

			foreach (var key in keysToRelease)
			{
				if (heldKeys.Remove(key))
				{
					keysUp.Add(key);
				}
			}
			keysToRelease.Clear();

			foreach (var button in buttonsToRelease)
			{
				if (heldButtons.Remove(button))
				{
					buttonsUp.Add(button);
				}
			}
			buttonsToRelease.Clear();
		}

		#endregion

		private static KeyCode MouseKey(int button)
		{
			if (button < 0 || button > 6)
			{
				throw new ArgumentException("Invalid mouse button index: " + button);
			}
			return KeyCode.Mouse0 + button;
		}

		private static Dictionary<string, KeyCode> BuildKeyNames()
		{
			var names = new Dictionary<string, KeyCode>(StringComparer.Ordinal);
			foreach (KeyCode key in Enum.GetValues(typeof(KeyCode)))
			{
				if (key == KeyCode.None)
				{
					continue;
				}
				if (key >= KeyCode.Mouse0 && key <= KeyCode.Mouse6)
				{
					names["mouse " + (key - KeyCode.Mouse0)] = key;
				}
				else
				{
					names[key.ToString().ToLowerInvariant()] = key;
				}
			}
			return names;
		}

		/// <summary>The key of an engine key name; an unknown name is an error, as in the engine.</summary>
		private static KeyCode KeyFromName(string name)
		{
			KeyCode key;
			if (name == null || !keyNames.TryGetValue(name, out key))
			{
				throw new ArgumentException("Input Key named: " + name + " is unknown");
			}
			return key;
		}
	}
}
