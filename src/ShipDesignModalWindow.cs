using Amplitude.Unity.Gui;

/// <summary>
/// The window that shows a ship design, by its title, with its editor when the player may edit it.
/// </summary>
public class ShipDesignModalWindow : GuiModalWindow {
	public AgePrimitiveLabel Title;

	public ShipDesignEditionPanel EditionPanel;

	public GuiShipDesign GuiShipDesign { get; private set; }

	public bool Editable { get; private set; }

	public void Bind(GuiShipDesign guiShipDesign, bool editable) {
		this.GuiShipDesign = guiShipDesign;
		this.Editable = editable;
		if (editable) {
			this.EditionPanel.Bind(guiShipDesign);
		}
		this.Dirty = true;
	}

	protected override void Refresh() {
		this.Title.Text = this.GuiShipDesign.GetFullTitle(this.Title, false);
		this.EditionPanel.AgeTransform.Visible = this.Editable;
	}
}
