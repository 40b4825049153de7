// Stand-in for the engine's UnityEngine.Time: the frame loop keeps no clock, so a frame lasts a
// sixtieth of a second of the game's time; the frames that the loop has played are counted.
namespace UnityEngine {
	public static class Time {
		public static float deltaTime {
			get { return 1f / 60f; }
		}

		public static int frameCount {
			get { return EngineLoop.FrameCount; }
		}
	}
}
