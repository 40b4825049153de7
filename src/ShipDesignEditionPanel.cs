using Amplitude.Unity.Gui;

/// <summary>
/// The panel of the ship design editor, which filters its slots by the category of module.
/// </summary>
public class ShipDesignEditionPanel : GuiPanel {
	public enum ModuleCategoryFilter {
		All,
	}
}
