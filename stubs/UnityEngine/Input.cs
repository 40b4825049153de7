// Stand-in for the engine's UnityEngine.Input: there is no mouse; the position is what the host
// sets.
namespace UnityEngine {
	public static class Input {
		public static Vector3 mousePosition { get; set; }
	}
}
