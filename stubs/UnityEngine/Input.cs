// Stand-in for the engine's UnityEngine.Input: there is no mouse; the position and the buttons held
// are what the host sets. There is no keyboard either: the keys held are those that the host sets.
using System.Collections.Generic;

namespace UnityEngine {
	public static class Input {
		public static Vector3 mousePosition { get; set; }

		public static HashSet<KeyCode> HeldKeys { get; } = new HashSet<KeyCode>();

		public static HashSet<int> HeldMouseButtons { get; } = new HashSet<int>();

		public static bool GetMouseButton(int button) {
			return Input.HeldMouseButtons.Contains(button);
		}

		public static bool GetKey(KeyCode key) {
			return Input.HeldKeys.Contains(key);
		}

		public static bool IsControlKeyDown() {
			return Input.GetKey(KeyCode.LeftControl);
		}
	}
}
