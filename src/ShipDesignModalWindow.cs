using Amplitude.Unity.Gui;

/// <summary>
/// The window that shows a ship design, by its title.
/// </summary>
public class ShipDesignModalWindow : GuiModalWindow {
	public AgePrimitiveLabel Title;

	public GuiShipDesign GuiShipDesign { get; private set; }

	public void Bind(GuiShipDesign guiShipDesign, bool editable) {
		this.GuiShipDesign = guiShipDesign;
		this.Dirty = true;
	}

	protected override void Refresh() {
		this.Title.Text = this.GuiShipDesign.GetFullTitle(this.Title, false);
	}
}
