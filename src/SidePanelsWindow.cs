using Amplitude.Unity.Gui;

/// <summary>
/// The window of a screen that holds its side panels: a side panel that it shows is placed in it,
/// so that it shows while the window shows.
/// </summary>
public class SidePanelsWindow : GuiWindow {
	public void ShowSidePanel(SidePanel sidePanel) {
		sidePanel.transform.parent = this.transform;
		Gui.GuiService.ShowWindow(sidePanel, false);
	}
}
