// Stand-in for the GUI framework's IGuiOptionsService: the player's options of the GUI, and their
// changes.
using System;

namespace Amplitude.Unity.Gui {
	public interface IGuiOptionsService {
		event EventHandler<OptionChangedEventArgs> OptionChanged;

		bool DisplayRealTimeClock { get; }

		string RealTimeClockFormat { get; }
	}
}
