// Stand-in for the GUI framework's AgeControlScrollView: a view that scrolls its content, from the
// top (0) down.
namespace Amplitude.Unity.Gui {
	public class AgeControlScrollView : AgeComponent {
		public float VerticalScrollValue { get; set; }

		public void ResetUp() {
			this.VerticalScrollValue = 0f;
		}
	}
}
