using Amplitude.Unity.Gui;
using UnityEngine;

/// <summary>
/// The window of a screen that holds its side panels: a side panel that it shows is placed in it,
/// so that it shows while the window shows. A screen adds the side panels that it shows, hides them
/// and removes them; the window loads each side panel as it first takes it, and unloads them as it
/// unloads.
/// </summary>
public class SidePanelsWindow : GuiWindow {
	/// <summary>The panel is made (from its prefab, a blank placeholder) in the window, and loads.</summary>
	public T AddSidePanel<T>(Transform prefab) where T : SidePanel {
		T sidePanel = Gui.GuiService.GetWindow<T>(true);
		sidePanel.transform.parent = this.transform;
		sidePanel.Load();
		return sidePanel;
	}

	public void HideSidePanel(SidePanel sidePanel) {
		Gui.GuiService.HideWindow(sidePanel, false);
	}

	public void RemoveSidePanel(SidePanel sidePanel) {
		sidePanel.Unload();
		sidePanel.transform.parent = null;
	}

	public void RefreshVisibleSidePanelsNow() {
		foreach (SidePanel sidePanel in this.GetComponentsInChildren<SidePanel>()) {
			if (sidePanel.Visible) {
				sidePanel.RefreshNow();
			}
		}
	}

	/// <summary>The window shows, with its panels.</summary>
	public void ShowTransition() {
		Gui.GuiService.ShowWindow(this, false);
	}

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
