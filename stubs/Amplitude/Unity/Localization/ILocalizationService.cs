// Stand-in for the framework's ILocalizationService: the culture that the GUI writes in.
using System.Globalization;

namespace Amplitude.Unity.Localization {
	public interface ILocalizationService {
		CultureInfo CultureInfo { get; }
	}
}
