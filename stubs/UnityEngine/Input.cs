// Stand-in for the Unity engine: Input, keys and mouse buttons as the host holds them; Down/Up edges last one frame.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Input
	{
		static HashSet<KeyCode> held = new HashSet<KeyCode>(), now = new HashSet<KeyCode>(), before = new HashSet<KeyCode>();
		static bool[] heldMouse = new bool[3], nowMouse = new bool[3], beforeMouse = new bool[3];

		public static void SetKey(KeyCode key, bool down)
		{
			if (down)
				held.Add(key);
			else
				held.Remove(key);
		}

		public static void SetMouseButton(int button, bool down) { heldMouse[button] = down; }

		public static bool GetKey(KeyCode key) { return now.Contains(key); }

		public static bool GetKeyDown(KeyCode key) { return now.Contains(key) && !before.Contains(key); }

		public static bool GetKeyUp(KeyCode key) { return !now.Contains(key) && before.Contains(key); }

		public static bool GetMouseButton(int button) { return nowMouse[button]; }

		public static bool GetMouseButtonDown(int button) { return nowMouse[button] && !beforeMouse[button]; }

		public static bool GetMouseButtonUp(int button) { return !nowMouse[button] && beforeMouse[button]; }

		// Start of a frame: what the host holds now against what it held last frame.
		internal static void NextFrame()
		{
			before = now;
			now = new HashSet<KeyCode>(held);
			beforeMouse = nowMouse;
			nowMouse = (bool[])heldMouse.Clone();
		}

		internal static void Reset()
		{
			held.Clear();
			now.Clear();
			before.Clear();
			heldMouse = new bool[3];
			nowMouse = new bool[3];
			beforeMouse = new bool[3];
		}
	}
}
