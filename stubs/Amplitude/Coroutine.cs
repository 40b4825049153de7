// Stand-in for the framework's Amplitude.Coroutine helpers: a wait of some seconds, which (as the
// engine's) lasts a frame, since the frame loop keeps no clock.
namespace Amplitude {
	public static class Coroutine {
		public static object WaitForSeconds(float seconds) {
			return new UnityEngine.WaitForSeconds(seconds);
		}
	}
}
