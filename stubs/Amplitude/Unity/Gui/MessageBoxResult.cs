// Stand-in for the GUI framework's MessageBoxResult: the player's answer to a message box.
namespace Amplitude.Unity.Gui {
	public enum MessageBoxResult {
		Ok,
		Cancel,
	}
}
