using Amplitude.Unity.Gui;

/// <summary>
/// The base of the side panels: a window of the GUI service that shows in its screen's side panels
/// window, below the others, with its content stacked in its content group. A screen's side panels
/// window loads the panels that it adds, and unloads them as it removes them.
/// </summary>
public abstract class SidePanel : GuiWindow {
	public AgeTransform ContentGroup;

	public new virtual void Load() {
	}

	public new virtual void Unload() {
	}
}
