// Stand-in for the GUI framework's AgeTooltipAnchorMode: where a tooltip stands by its element.
namespace Amplitude.Unity.Gui {
	public enum AgeTooltipAnchorMode {
		Top,
		LeftStack,
		RightStack,
		BestFit,
	}
}
