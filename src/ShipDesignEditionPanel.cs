using System.Collections.Generic;
using System.Linq;
using Amplitude;
using Amplitude.Unity.Framework;
using Amplitude.Unity.Game;
using Amplitude.Unity.Game.Orders;
using Amplitude.Unity.Gui;
using UnityEngine;

/// <summary>
/// The panel of the ship design editor: a module item for each module that the empire may equip, and
/// a slot item for each slot of the design, around it; it is their client. A module double-clicked
/// goes to the first free slot that can bind it, a slot's unequip click empties it, and a module
/// dragged (from the palette, or out of a slot) goes to the slot on which the player lets it go, if
/// that slot can bind it; else the drag is cancelled. The design changes through its orders. It
/// filters its slots by the category of module.
/// </summary>
public class ShipDesignEditionPanel : GuiPanel {
	public AgeTransform ModulesTable;

	public Transform ModuleItemPrefab;

	public AgeTransform SlotsTable;

	public Transform SlotItemPrefab;

	public float SlotsRadius = 128f;

	private DragDropWindow dragDropWindow;

	private List<GuiSlot> guiSlots = new List<GuiSlot>();

	public enum ModuleCategoryFilter {
		All,
	}

	public GuiShipDesign GuiShipDesign { get; private set; }

	public void Bind(GuiShipDesign guiShipDesign) {
		this.GuiShipDesign = guiShipDesign;
		this.dragDropWindow = Gui.GuiService.GetWindow<DragDropWindow>(true);
		this.dragDropWindow.ShipDesignModuleDraggedItem.EditedShipDesign = guiShipDesign.ShipDesign;
		this.Dirty = true;
	}

	protected override void Refresh() {
		ModuleDefinition[] modules = Databases.GetDatabase<ModuleDefinition>().GetValues();
		this.ModulesTable.ReserveChildren(modules.Length, this.ModuleItemPrefab, "ModuleItem");
		this.ModulesTable.RefreshChildrenArray(modules, (item, module, index) => item.GetComponent<ShipDesignModuleItem>().Bind(new GuiEditionModule(module), this.gameObject, this.GuiShipDesign.ShipDesign.Empire));
		this.ModulesTable.ArrangeChildren(false);
		this.guiSlots = this.GuiShipDesign.GuiSlots;
		this.SlotsTable.ReserveChildren(this.guiSlots.Count, this.SlotItemPrefab, "SlotItem");
		this.SlotsTable.RefreshChildrenIList(this.guiSlots, (item, guiSlot, index) => {
			float angle = 2f * (float)System.Math.PI * index / this.guiSlots.Count;
			ShipDesignEditionSlotItem slotItem = item.GetComponent<ShipDesignEditionSlotItem>();
			// As the prefab has it, a click on the equipped module unequips the slot.
			slotItem.EquipedModuleButton.OnActivateObject = slotItem.gameObject;
			slotItem.EquipedModuleButton.OnActivateMethod = "OnSlotUnequipCb";
			slotItem.Bind(guiSlot, new Vector2(this.SlotsRadius * Mathf.Cos(angle), this.SlotsRadius * Mathf.Sin(angle)), this.gameObject, this.GuiShipDesign.ShipDesign.Empire, ShipDesignEditionPanel.ModuleCategoryFilter.All, this.GuiShipDesign);
		});
	}

	/// <summary>
	/// Each frame of a drag, the dragged module follows the cursor and the slots tell whether it is
	/// over them; as the player lets the button go, it is dropped.
	/// </summary>
	private void Update() {
		if (this.dragDropWindow == null || !this.dragDropWindow.IsDragDropInProgress) {
			return;
		}
		ShipDesignModuleDraggedItem draggedItem = this.dragDropWindow.ShipDesignModuleDraggedItem;
		draggedItem.OnDragUpdated();
		ShipDesignEditionSlotItem hoveredItem = null;
		foreach (ShipDesignEditionSlotItem slotItem in this.SlotsTable.GetChildren<ShipDesignEditionSlotItem>(true)) {
			bool isHovered;
			((IDragDropTarget)slotItem).OnDragDropUpdated(out isHovered);
			if (isHovered) {
				hoveredItem = slotItem;
			}
		}
		if (Input.GetMouseButton(0)) {
			return;
		}
		// A slot that cannot bind the module was disabled as the drag started.
		if (hoveredItem != null && hoveredItem.AgeTransform.Enable) {
			this.PostEdition(hoveredItem.GuiSlot, draggedItem.GuiModule.ModuleDefinition.Name);
			ShipDesignEditionSlotItem sourceItem = draggedItem.SourceItem as ShipDesignEditionSlotItem;
			// A module dragged out of a slot leaves it, unless Control keeps it there too.
			if (sourceItem != null && sourceItem != hoveredItem && !Input.IsControlKeyDown()) {
				this.PostEdition(sourceItem.GuiSlot, null);
			}
		}
		foreach (IDragDropTarget target in this.SlotsTable.GetChildren<ShipDesignEditionSlotItem>(true)) {
			target.OnDragDropCancelled();
		}
		draggedItem.OnDragCancelled();
		draggedItem.GuiModule = null;
		draggedItem.SourceItem = null;
		Gui.GuiService.HideWindow(this.dragDropWindow, false);
	}

	private void StartDrag(GuiBehaviour sourceItem, GuiModule guiModule) {
		ShipDesignModuleDraggedItem draggedItem = this.dragDropWindow.ShipDesignModuleDraggedItem;
		draggedItem.SourceItem = sourceItem;
		draggedItem.GuiModule = guiModule;
		draggedItem.OnDragStarted();
		Gui.GuiService.ShowWindow(this.dragDropWindow, false);
		foreach (IDragDropTarget target in this.SlotsTable.GetChildren<ShipDesignEditionSlotItem>(true)) {
			target.OnDragDropStarted();
		}
	}

	private void PostEdition(GuiSlot guiSlot, StaticString moduleName) {
		PlayerController playerController = Gui.GetActivePlayerController();
		Order order = new OrderEditShipDesign(playerController.Empire.Index, this.GuiShipDesign.ShipDesign, this.guiSlots.IndexOf(guiSlot), moduleName);
		Ticket ticket;
		playerController.PostOrder(order, out ticket, this.OnOrderComplete);
	}

	/// <summary>The design shows again as it now is.</summary>
	private void OnOrderComplete(object sender, TicketRaisedEventArgs e) {
		this.GuiShipDesign = new GuiShipDesign(this.GuiShipDesign.ShipDesign);
		this.RefreshNow();
	}

	private void OnModuleAutoEquip(ModuleDefinition moduleDefinition) {
		GuiSlot guiSlot = this.guiSlots.FirstOrDefault(candidate => candidate.Slot.ModuleDefinition == null && candidate.Slot.Definition.CanModuleBeBound(moduleDefinition, this.GuiShipDesign.ShipDesign.SlotPrerequisitesContext));
		if (guiSlot != null) {
			this.PostEdition(guiSlot, moduleDefinition.Name);
		}
	}

	private void OnSlotUnequiped(ShipDesignEditionSlotItem slotItem) {
		this.PostEdition(slotItem.GuiSlot, null);
	}

	private void OnModuleItemDragStarted(ShipDesignModuleItem moduleItem) {
		this.StartDrag(moduleItem, GuiModule.Create(new Module(moduleItem.ModuleDefinition.Name), true));
	}

	private void OnSlotItemDragStarted(ShipDesignEditionSlotItem slotItem) {
		this.StartDrag(slotItem, slotItem.GuiSlot.GuiModule);
	}
}
