using System;
using Amplitude.Unity.Gui;
using UnityEngine;

/// <summary>
/// The panel that lists the ship designs of its military screen, a design item each, for the
/// inspected empire; the player selects one.
/// </summary>
public class ShipDesignsListPanel : GuiPanel {
	public AgeTransform ShipDesignsTable;

	public Transform ShipDesignItemPrefab;

	private Empire inspectedEmpire;

	private MilitaryScreen militaryScreen;

	public event EventHandler OnShipDesignSelectionChanged;

	public GuiShipDesign SelectedGuiShipDesign { get; set; }

	public void Bind(Empire inspectedEmpire, MilitaryScreen militaryScreen) {
		this.inspectedEmpire = inspectedEmpire;
		this.militaryScreen = militaryScreen;
	}

	public void Unbind() {
		this.inspectedEmpire = null;
		this.militaryScreen = null;
	}

	protected override void Refresh() {
		this.ShipDesignsTable.ReserveChildren(this.militaryScreen.GuiShipDesigns.Count, this.ShipDesignItemPrefab, "ShipDesignItem");
		this.ShipDesignsTable.RefreshChildrenIList(this.militaryScreen.GuiShipDesigns, (item, guiShipDesign, index) => item.GetComponent<ShipDesignItem>().Bind(guiShipDesign, this.inspectedEmpire, this.gameObject, guiShipDesign == this.SelectedGuiShipDesign));
		this.ShipDesignsTable.ArrangeChildren();
	}

	/// <summary>The item that the player selected, or none; the others are deselected.</summary>
	private void OnToggleShipDesignItem(ShipDesignItem shipDesignItem) {
		this.SelectedGuiShipDesign = shipDesignItem != null ? shipDesignItem.GuiShipDesign : null;
		foreach (ShipDesignItem item in this.ShipDesignsTable.GetChildren<ShipDesignItem>(true)) {
			item.SelectionToggle.State = item == shipDesignItem;
		}
		if (this.OnShipDesignSelectionChanged != null) {
			this.OnShipDesignSelectionChanged(this, EventArgs.Empty);
		}
	}

	/// <summary>The player's double-click on an item opens the design editor on the selected design, editable as the player's empire may edit it.</summary>
	private void OnEditShipDesignCb(GameObject obj) {
		if (this.SelectedGuiShipDesign != null) {
			ShipDesignModalWindow window = Gui.GuiService.GetWindow<ShipDesignModalWindow>(true);
			window.Bind(new GuiShipDesign(this.SelectedGuiShipDesign.ShipDesign), this.SelectedGuiShipDesign.ShipDesign.CanBeEditedBy(Gui.PlayerEmpire));
			Gui.GuiService.ShowWindow(window, false);
		}
	}
}
