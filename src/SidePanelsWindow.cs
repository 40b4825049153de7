using Amplitude.Unity.Gui;

/// <summary>
/// The window of a screen that holds its side panels: a side panel that it shows is placed in it,
/// so that it shows while the window shows; it loads each side panel as it first takes it, and
/// unloads them as it unloads.
/// </summary>
public class SidePanelsWindow : GuiWindow {
	public void ShowSidePanel(SidePanel sidePanel) {
		if (sidePanel.transform.parent != this.transform) {
			sidePanel.transform.parent = this.transform;
			sidePanel.Load();
		}
		Gui.GuiService.ShowWindow(sidePanel, false);
	}

	protected override void Unload() {
		foreach (SidePanel sidePanel in this.GetComponentsInChildren<SidePanel>()) {
			sidePanel.Unload();
		}
		base.Unload();
	}
}
