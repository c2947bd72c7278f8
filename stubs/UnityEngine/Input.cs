// A stand-in for the Unity engine: keyboard, mouse and axes as the host sets them.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		KeypadEnter = 271, UpArrow = 273, DownArrow, RightArrow, LeftArrow,
		RightShift = 303, LeftShift, RightControl, LeftControl,
		Mouse0 = 323, Mouse1, Mouse2,
		Joystick1Button0 = 350, Joystick1Button1, Joystick1Button2, Joystick1Button3, Joystick1Button4,
		Joystick1Button5, Joystick1Button6, Joystick1Button7, Joystick1Button8, Joystick1Button9,
		Joystick1Button10, Joystick1Button11, Joystick1Button12, Joystick1Button13, Joystick1Button14,
		Joystick1Button15, Joystick1Button16, Joystick1Button17, Joystick1Button18, Joystick1Button19,
	}

	public static class Input
	{
		static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), before = new HashSet<KeyCode>();
		static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

		public static Vector3 mousePosition { get; private set; }
		public static bool anyKey => held.Count > 0;

		public static bool GetKey(KeyCode key) => held.Contains(key);
		public static bool GetKeyDown(KeyCode key) => held.Contains(key) && !before.Contains(key);
		public static bool GetKeyUp(KeyCode key) => !held.Contains(key) && before.Contains(key);
		/// <summary>
		/// An axis never set reads 0 here, and the value is returned as set, with no smoothing;
		/// Unity throws for an axis missing from its input settings and smooths GetAxis.
		/// </summary>
		public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float v) ? v : 0;
		public static float GetAxisRaw(string axisName) => GetAxis(axisName);

		internal static void SetKeyState(KeyCode key, bool down)
		{
			if (down) held.Add(key); else held.Remove(key);
		}

		internal static void SetAxisValue(string name, float value) => axes[name] = value;
		internal static void SetMousePosition(Vector3 p) => mousePosition = p;

		internal static void EndFrame()
		{
			before.Clear();
			before.UnionWith(held);
		}

		internal static void Reset()
		{
			held.Clear();
			before.Clear();
			axes.Clear();
			mousePosition = default;
		}
	}
}
