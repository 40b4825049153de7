// Stand-in for the GUI framework's MessageBoxType: how much a message box's question weighs.
namespace Amplitude.Unity.Gui {
	public enum MessageBoxType {
		IMPORTANT,
	}
}
