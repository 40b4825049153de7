// Stand-in for the GUI framework's AgeModifierItem: one animation of a modifier set, with its
// delay and duration in seconds.
namespace Amplitude.Unity.Gui {
	public class AgeModifierItem {
		public float StartDelay { get; set; }

		public float Duration { get; set; }
	}
}
