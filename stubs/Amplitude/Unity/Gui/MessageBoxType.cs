// Stand-in for the GUI framework's MessageBoxType: the kind of a message box.
namespace Amplitude.Unity.Gui {
	public enum MessageBoxType {
		INFORMATIVE,
	}
}
