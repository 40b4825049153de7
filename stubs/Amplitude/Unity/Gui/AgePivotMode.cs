// Stand-in for the GUI framework's AgePivotMode: the corner by which a layout node is placed.
namespace Amplitude.Unity.Gui {
	public enum AgePivotMode {
		TopLeft,
		TopRight,
	}
}
