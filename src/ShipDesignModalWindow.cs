using Amplitude.Unity.Gui;

/// <summary>
/// The window that shows a ship design, which the player may edit or only inspect.
/// </summary>
public class ShipDesignModalWindow : GuiModalWindow {
	public AgePrimitiveLabel Title;

	public GuiShipDesign GuiShipDesign { get; private set; }

	public bool Editable { get; private set; }

	public void Bind(GuiShipDesign guiShipDesign, bool editable) {
		this.GuiShipDesign = guiShipDesign;
		this.Editable = editable;
		this.Dirty = true;
	}

	protected override void Refresh() {
		this.Title.Text = this.GuiShipDesign.GetFullTitle(this.Title, false);
	}
}
