// Stand-in for the GUI framework's MessageBoxResult: the button of a message box that the player
// activated.
namespace Amplitude.Unity.Gui {
	public enum MessageBoxResult {
		Ok,
		Cancel,
	}
}
