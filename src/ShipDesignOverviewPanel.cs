using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Amplitude.Unity.Gui;
using UnityEngine;

/// <summary>
/// The panel that shows a ship design, or a ship's: its title, its slots around it, and, if asked,
/// its costs by resource.
/// </summary>
public class ShipDesignOverviewPanel : GuiPanel {
	public AgePrimitiveLabel Title;

	public AgeTransform SlotsTable;

	public Transform SlotPrefab;

	public AgeTransform CostsTable;

	public Transform ResourceItemPrefab;

	public float SlotsRadius = 64f;

	private bool showCosts;

	public GuiShipDesign GuiShipDesign { get; private set; }

	/// <summary>The ship's 3D view is the engine's: there is nothing to prepare for the game.</summary>
	public IEnumerator OnGameCreated() {
		yield break;
	}

	public void OnGameReleasing() {
		this.Unbind();
	}

	public void BindShipDesign(GuiShipDesign guiShipDesign, bool showCosts) {
		this.GuiShipDesign = guiShipDesign;
		this.showCosts = showCosts;
	}

	public void Unbind() {
		this.GuiShipDesign = null;
	}

	protected override void Refresh() {
		this.Title.Text = this.GuiShipDesign.GetFullTitle(this.Title, false);
		List<GuiSlot> guiSlots = this.GuiShipDesign.GuiSlots;
		this.SlotsTable.ReserveChildren(guiSlots.Count, this.SlotPrefab, "Slot");
		this.SlotsTable.RefreshChildrenIList(guiSlots, (item, guiSlot, index) => {
			float angle = 2f * (float)System.Math.PI * index / guiSlots.Count;
			item.GetComponent<ShipDesignOverviewSlotItem>().Bind(guiSlot, new Vector2(this.SlotsRadius * Mathf.Cos(angle), this.SlotsRadius * Mathf.Sin(angle)), this.GuiShipDesign.ShipDesign.Empire, this.gameObject);
		});
		IGrouping<string, ICost>[] costs = this.GuiShipDesign.ShipDesign.Costs.GroupBy(cost => cost.ResourceName).ToArray();
		this.CostsTable.Visible = this.showCosts;
		this.CostsTable.ReserveChildren(costs.Length, this.ResourceItemPrefab, "ResourceItem");
		this.CostsTable.RefreshChildrenArray(costs, (item, cost, index) => item.GetComponent<ShipDesignResourceItem>().RefreshCost(cost.Key, cost.Sum(resource => resource.Value), this.GuiShipDesign.ShipDesign.Empire));
		this.CostsTable.ArrangeChildren(false);
	}
}
