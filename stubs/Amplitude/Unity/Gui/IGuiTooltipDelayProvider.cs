// Stand-in for the GUI framework's IGuiTooltipDelayProvider: how long the mouse rests on a GUI
// element before its tooltip shows, in seconds.
namespace Amplitude.Unity.Gui {
	public interface IGuiTooltipDelayProvider {
		float TooltipDelay { get; }
	}
}
