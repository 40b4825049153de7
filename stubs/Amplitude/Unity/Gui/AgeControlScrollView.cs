// Stand-in for the GUI framework's AgeControlScrollView: a view that scrolls its content.
namespace Amplitude.Unity.Gui {
	public class AgeControlScrollView : AgeComponent {
	}
}
