// Stand-in for the framework's float extensions: a number as the GUI writes it, with its decimals,
// as a percentage (times 100, with %) or not, and with its sign or not.
using System.Globalization;

namespace Amplitude.Extensions {
	public static class FloatExtensions {
		public static string ToString(this float value, int decimals, bool percent, bool signed = false) {
			string text = (percent ? value * 100f : value).ToString("F" + decimals, CultureInfo.InvariantCulture) + (percent ? "%" : string.Empty);
			return signed && value > 0f ? "+" + text : text;
		}
	}
}
