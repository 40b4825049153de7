// Stand-in for the GUI framework's MessageBoxType: how a message box looks.
namespace Amplitude.Unity.Gui {
	public enum MessageBoxType {
		IMPORTANT,
		INFORMATIVE,
	}
}
