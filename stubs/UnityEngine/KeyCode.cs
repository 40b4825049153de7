// Stand-in for the engine's UnityEngine.KeyCode: the keys of the keyboard that the game reads.
namespace UnityEngine {
	public enum KeyCode {
		LeftControl,
	}
}
