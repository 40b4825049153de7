// Stand-in for the engine's UnityEngine.WaitForSecondsRealtime: what a coroutine yields to wait in
// real time; the frame loop keeps no clock, so the wait lasts a frame.
namespace UnityEngine {
	public class WaitForSecondsRealtime {
		public WaitForSecondsRealtime(float seconds) {
		}
	}
}
