// Stand-in for the engine's UnityEngine.Application: Quit ends the engine loop's Run.
namespace UnityEngine {
	public static class Application {
		public static void Quit() {
			EngineLoop.QuitRequested = true;
		}
	}
}
