// Stand-in for the GUI framework's IDragDropItem: a GUI element that takes part in drag and drop.
// There is no mouse: nothing is dropped on it.
namespace Amplitude.Unity.Gui {
	public interface IDragDropItem {
	}
}
