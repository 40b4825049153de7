using Amplitude.Unity.Gui;

/// <summary>
/// The base of the side panels: a window of the GUI service that shows in its screen's side panels
/// window, below the others, with its content stacked in its content group. It loads as its side
/// panels window first takes it or adds it, and unloads as that window removes it or unloads.
/// </summary>
public abstract class SidePanel : GuiWindow {
	public AgeTransform ContentGroup;

	public new virtual void Load() {
	}

	public new virtual void Unload() {
	}
}
