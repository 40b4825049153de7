using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Amplitude.Unity.Gui;
using UnityEngine;

/// <summary>
/// The panel that lists the ships of its handler's selected garrisons, a ship item each, which the
/// player selects; it scraps the selected ships through its handler, and shows a selected ship that
/// the player drags.
/// </summary>
public class MilitaryShipsListPanel : GuiPanel {
	public AgeTransform ShipsTable;

	public Transform ShipItemPrefab;

	public AgeControlButton ScrapButton;

	private IGuiGarrisonsHandler guiGarrisonsHandler;

	public event EventHandler OnShipSelectionChanged;

	public IGuiGarrisonsHandler GuiGarrisonsHandler {
		get {
			return this.guiGarrisonsHandler;
		}
		set {
			if (this.guiGarrisonsHandler != null) {
				this.guiGarrisonsHandler.SelectedGarrisonsCollectionChanged -= this.GuiGarrisonsHandler_SelectedGarrisonsCollectionChanged;
			}
			this.guiGarrisonsHandler = value;
			if (this.guiGarrisonsHandler != null) {
				this.guiGarrisonsHandler.SelectedGarrisonsCollectionChanged += this.GuiGarrisonsHandler_SelectedGarrisonsCollectionChanged;
			}
		}
	}

	public override void Unload() {
		this.GuiGarrisonsHandler = null;
		base.Unload();
	}

	/// <summary>The ships whose items are selected; a ship locked in its garrison only if asked.</summary>
	public List<Ship> GetSelectedShips(bool includeLockedInGarrison) {
		return this.ShipsTable.GetChildren<ShipItem>(true).Where(item => item.SelectionToggle.State && (includeLockedInGarrison || !item.GuiShip.Ship.IsLockedInGarrison)).Select(item => item.GuiShip.Ship).ToList();
	}

	/// <summary>A selection belongs to its ship: a reused item is selected only if its new ship was, and a selected ship that has left takes its selection with it.</summary>
	protected override void Refresh() {
		List<Ship> selectedShips = this.GetSelectedShips(true);
		Ship[] ships = this.GuiGarrisonsHandler.SelectedGarrisons.OfType<Fleet>().SelectMany(fleet => fleet.Ships).ToArray();
		this.ShipsTable.ReserveChildren(ships.Length, this.ShipItemPrefab, "ShipItem");
		this.ShipsTable.RefreshChildrenArray(ships, (item, ship, index) => {
			item.GetComponent<ShipItem>().Bind(new GuiShip(ship), this.gameObject);
			item.GetComponent<ShipItem>().SelectionToggle.State = selectedShips.Contains(ship);
		});
		this.ShipsTable.ArrangeChildren();
		this.ScrapButton.Enable = this.GetSelectedShips(false).Count > 0;
		if (this.GetSelectedShips(true).Count < selectedShips.Count) {
			this.OnToggleShipItem(null);
		}
	}

	private void OnToggleShipItem(ShipItem shipItem) {
		this.ScrapButton.Enable = this.GetSelectedShips(false).Count > 0;
		if (this.OnShipSelectionChanged != null) {
			this.OnShipSelectionChanged(this, EventArgs.Empty);
		}
	}

	/// <summary>A selected ship that the player drags shows in the drag and drop window, following the cursor.</summary>
	private void OnDragStarted(ShipItem shipItem) {
		DragDropWindow dragDropWindow = Gui.GuiService.GetWindow<DragDropWindow>(true);
		dragDropWindow.ShipItemDragged.Bind(shipItem.GuiShip);
		dragDropWindow.ShipItemDragged.AgeTransform.Visible = true;
		Gui.GuiService.ShowWindow(dragDropWindow, false);
		dragDropWindow.StartCoroutine(dragDropWindow.ShipItemDragged.RepositionAtEveryFrameWhileVisible());
	}

	private void OnDragCompleted(ShipItem shipItem) {
		DragDropWindow dragDropWindow = Gui.GuiService.GetWindow<DragDropWindow>(true);
		dragDropWindow.ShipItemDragged.AgeTransform.Visible = false;
		dragDropWindow.ShipItemDragged.Unbind();
		Gui.GuiService.HideWindow(dragDropWindow, false);
	}

	private void OnScrapCb(GameObject obj) {
		this.GuiGarrisonsHandler.ScrapShips(this.GetSelectedShips(false));
	}

	/// <summary>A fleet newly selected starts with none of its ships selected.</summary>
	private void GuiGarrisonsHandler_SelectedGarrisonsCollectionChanged(object sender, CollectionChangeEventArgs e) {
		bool selected = this.GetSelectedShips(true).Count > 0;
		foreach (ShipItem item in this.ShipsTable.GetChildren<ShipItem>(false)) {
			item.SelectionToggle.State = false;
		}
		if (selected) {
			this.OnToggleShipItem(null);
		}
		this.Dirty = true;
	}
}
