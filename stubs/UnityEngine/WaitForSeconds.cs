// Stand-in for the engine's UnityEngine.WaitForSeconds: what a coroutine yields to wait; the frame
// loop keeps no clock, so the wait lasts a frame.
namespace UnityEngine {
	public class WaitForSeconds {
		public WaitForSeconds(float seconds) {
		}
	}
}
