// Stand-in for the GUI framework's AgeUtils: the screen's upscale factor, a setting of the screen
// (1.5, the factor at which the GUI's sizes are given), and the key that colours a label's text.
using UnityEngine;

namespace Amplitude.Unity.Gui {
	public static class AgeUtils {
		public static float UpscaleFactor = 1.5f;

		public static float CurrentUpscaleFactor() {
			return AgeUtils.UpscaleFactor;
		}

		/// <summary>The key that colours the text after it in a label, #RRGGBB# (or #RRGGBBAA#).</summary>
		public static string ToAgeHexaKey(this Color color, bool withAlpha) {
			float[] channels = withAlpha ? new[] { color.r, color.g, color.b, color.a } : new[] { color.r, color.g, color.b };
			return "#" + string.Concat(System.Array.ConvertAll(channels, channel => Mathf.RoundToInt(Mathf.Clamp(channel, 0f, 1f) * 255f).ToString("X2"))) + "#";
		}
	}
}
