// Stand-in for the GUI framework's AgeUtils: the screen's upscale factor, a setting of the screen
// (1.5, the factor at which the GUI's sizes are given).
namespace Amplitude.Unity.Gui {
	public static class AgeUtils {
		public static float UpscaleFactor = 1.5f;

		public static float CurrentUpscaleFactor() {
			return AgeUtils.UpscaleFactor;
		}
	}
}
