/*
 * Shows one ship-design slot in the edition view and acts as a drop target for dragged modules.
 * Bind lays the slot out: its multiplier and pairing flags, its category icons, the equipped or
 * empty look, the optional position and cost markers, and its starting alpha. The drag-drop window
 * (fetched in Awake, so Awake must run before Bind) supplies the dragged module. That module
 * decides whether the slot is enabled and marked as a valid target. Filter and drag changes only
 * set DirtyFading, and Update then animates the alpha once per frame.
 */
using System;
using System.Linq;
using Amplitude;
using Amplitude.Unity.Event;
using Amplitude.Unity.Framework;
using Amplitude.Unity.Gui;
using Amplitude.Unity.Simulation;
using UnityEngine;

public class ShipDesignEditionSlotItem : ShipDesignBaseSlotItem, IDragDropTarget
{
	/// <summary>
	/// Public constant not read anywhere in this class.
	/// </summary>
	public const float EquipedModuleScaleRatio = 0.65f;

	public AgeControlDragArea DragArea;

	public AgeTransform UnequipedModuleGroup;

	public AgeTransform EquipedModuleGroup;

	public AgePrimitiveImage ModuleImage;

	public AgeTransform SlotPairingFlag;

	public AgeTransform SlotMultiplier2;

	public AgeTransform SlotMultiplier3;

	public AgeTransform SlotMultiplier4;

	public AgeTransform SlotCategoriesTable;

	public Transform SlotCategoryPrefab;

	public AgeControlButton EquipedModuleButton;

	public AgeTransform ValidTargetMarker;

	public AgeTransform JustSelectedMarker;

	public AgeTransform PositionMarker;

	public AgeTransform SpecialCostMarker;

	public AgePrimitiveImage SpecialCostImage;

	public AgeTransform DragDropHighlightBackground;

	public AgeModifierSet FadeModifierSet;

	private const float StandardWidth = 44f;

	private DragDropWindow dragDropWindow;

	/// <summary>
	/// Set by filter and drag refreshes and cleared by Update after one animated alpha refresh, so
	/// several changes in a frame cost one fade.
	/// </summary>
	public Boolean DirtyFading { get; set; }

	private GuiShipDesign GuiShipDesign { get; set; }

	void IDragDropTarget.OnDragDropStarted()
	{
		this.RefreshForDragDrop();
		// Clears any pressed or hover state the module button held when the drag began.
		this.EquipedModuleButton.OnResetInteraction();
	}

	void IDragDropTarget.OnDragDropUpdated(out bool isHovered)
	{
		// Hover is a plain containment test of the cursor in this slot's global rectangle.
		isHovered = this.AgeTransform.GetGlobalPosition().Contains(AgeManager.Instance.Cursor);
		ShipDesignEditionSlotItem shipDesignEditionSlotItem = this.dragDropWindow.ShipDesignModuleDraggedItem.SourceItem as ShipDesignEditionSlotItem;
		// The slot the drag started from shows as empty while its module is being dragged, unless
		// Control is held; any other slot with a module keeps showing it.
		this.EquipedModuleGroup.Visible = (this.GuiSlot.GuiModule != null && (this != shipDesignEditionSlotItem || Input.IsControlKeyDown()));
		this.UnequipedModuleGroup.Visible = !this.EquipedModuleGroup.Visible;
	}

	void IDragDropTarget.OnDragDropCancelled()
	{
		// Recomputes the enabled state from the filter, because RefreshForDragDrop overwrote it
		// with the drop-validity result.
		this.RefreshCurrentFilter();
		this.DragDropHighlightBackground.Visible = false;
		this.ValidTargetMarker.Visible = false;
	}

	public void Bind(GuiSlot guiSlot, Vector2 position, GameObject client, object context, ShipDesignEditionPanel.ModuleCategoryFilter filter, GuiShipDesign guiShipDesign)
	{
		base.Bind(guiSlot, position, client, context, StandardWidth, filter);
		this.GuiShipDesign = guiShipDesign;
		this.JustSelectedMarker.Visible = false;
		this.ValidTargetMarker.Visible = false;
		// Multiplier 2 and 3 each have their own badge, and 4 or more share one; a multiplier of 1
		// or a non-integer value below 4 shows no badge.
		this.SlotPairingFlag.Visible = this.GuiSlot.IsSymetrical;
		this.SlotMultiplier2.Visible = (this.GuiSlot.Multiplier == 2f);
		this.SlotMultiplier3.Visible = (this.GuiSlot.Multiplier == 3f);
		this.SlotMultiplier4.Visible = (this.GuiSlot.Multiplier >= 4f);
		string[] restrictions = this.GuiSlot.ModuleTypeRestrictions;
		// Category icons show only for fewer than four restrictions, so a slot open to many
		// categories stays uncluttered; an empty array still shows the table, with no children.
		this.SlotCategoriesTable.Visible = (restrictions != null && restrictions.Length < 4);
		if (this.SlotCategoriesTable.Visible)
		{
			this.SlotCategoriesTable.ReserveChildren(this.GuiSlot.ModuleTypeRestrictions.Length, this.SlotCategoryPrefab, "SlotCategory");
			this.SlotCategoriesTable.RefreshChildrenArray<string>(this.GuiSlot.ModuleTypeRestrictions, new AgeTransform.RefreshTableItem<string>(this.RefreshSlotCategory));
			this.SlotCategoriesTable.ArrangeChildren(false);
			this.SlotCategoriesTable.CenterOnParentVertically();
		}
		this.RefreshTooltip(context);
		if (this.GuiSlot.GuiModule != null)
		{
			this.EquipedModuleGroup.Visible = true;
			this.UnequipedModuleGroup.Visible = false;
			GuiModule guiModule = this.GuiSlot.GuiModule;
			this.ModuleImage.Image = guiModule.GetImage(Gui.ImageSize.Small);
			Gui.ForceRealTextureSize(this.ModuleImage, true);
			this.ModuleImage.TintColor = Color.white;
			this.EquipedModuleGroup.ComputeExtents(0f, 0f);
			// Only a slot that holds a module can start a drag.
			this.DragArea.UseDragStarted = true;
		}
		else
		{
			this.EquipedModuleGroup.Visible = false;
			this.UnequipedModuleGroup.Visible = true;
			this.DragArea.UseDragStarted = false;
		}
		this.PositionMarker.Visible = this.GuiSlot.ShowPositionMarker;
		if (this.PositionMarker.Visible)
		{
			this.PositionMarker.TiltAngle = this.GuiSlot.PositionMarkerAngle;
			// The slot is pushed away from its anchor point, opposite to the marker angle, by the
			// marker's height; for angle 0, outwardRadians is -90° in radians (cos 0, sin -1), so
			// X becomes position.x - halfWidth (centred) and Y becomes position.y + height.
			float outwardAngle = this.GuiSlot.PositionMarkerAngle + 180f;
			float outwardRadians = Mathf.Deg2Rad * (90f - outwardAngle);
			float height = this.PositionMarker.Height;
			float halfWidth = 0.5f * this.AgeTransform.Width;
			float halfHeight = 0.5f * this.AgeTransform.Height;
			this.AgeTransform.X = position.x + (height + halfWidth) * Mathf.Cos(outwardRadians) - halfWidth;
			this.AgeTransform.Y = position.y - (height + halfHeight) * Mathf.Sin(outwardRadians) - halfHeight;
			float halfMarkerWidth = 0.5f * this.PositionMarker.Width;
			float halfMarkerHeight = 0.5f * this.PositionMarker.Height;
			// The marker sits 0.35 of its height beyond the slot's half-width from the centre; for
			// tilt 0 (markerRadians 90°) it is centred horizontally and raised by markerOffset +
			// halfWidth plus half its own height.
			float markerOffset = 0.35f * this.PositionMarker.Height;
			float markerRadians = Mathf.Deg2Rad * (90f - this.PositionMarker.TiltAngle);
			this.PositionMarker.X = halfWidth + (markerOffset + halfWidth) * Mathf.Cos(markerRadians) - halfMarkerWidth;
			this.PositionMarker.Y = halfHeight - (markerOffset + halfWidth) * Mathf.Sin(markerRadians) - halfMarkerHeight;
		}
		this.SpecialCostMarker.Visible = false;
		ICost[] costs = this.GuiSlot.Slot.Definition.Costs;
		if (costs != null)
		{
			// Each cost turns the marker on and overwrites the icon, so with several costs the
			// last one's resource is shown.
			foreach (ICost cost in costs)
			{
				this.SpecialCostMarker.Visible = true;
				ExtendedGuiElement extendedGuiElement = Gui.GetExtendedGuiElement(cost.ResourceName);
				this.SpecialCostImage.TintColor = extendedGuiElement.Color;
				this.SpecialCostImage.Image = Gui.GetTexture(extendedGuiElement, Gui.ImageSize.Small, null);
			}
			// The marker is placed at 45° up-right on a circle of half the slot width plus 0.35 of
			// the marker width; with width 44 and marker width 20, the radius is 29 and each axis
			// offset is about 20.5 from the local centre.
			float costMarkerRadius = this.AgeTransform.Width * 0.5f + this.SpecialCostMarker.Width * 0.35f;
			float costMarkerAngle = 45f;
			float centerX = this.AgeTransform.CenterX - this.AgeTransform.X;
			float centerY = this.AgeTransform.CenterY - this.AgeTransform.Y;
			this.SpecialCostMarker.X = centerX + costMarkerRadius * Mathf.Cos(Mathf.Deg2Rad * costMarkerAngle) - 0.5f * this.SpecialCostMarker.Width;
			this.SpecialCostMarker.Y = centerY - costMarkerRadius * Mathf.Sin(Mathf.Deg2Rad * costMarkerAngle) - 0.5f * this.SpecialCostMarker.Height;
		}
		// A slot bound while a module drag is running gets the same target highlighting as the
		// slots that were present when the drag started.
		if (this.dragDropWindow.IsDragDropInProgress && this.dragDropWindow.ShipDesignModuleDraggedItem.GuiModule != null)
		{
			this.RefreshForDragDrop();
		}
		// Snaps the alpha instantly, so a freshly bound slot does not fade in from a stale value.
		this.RefreshSlotFading(true);
	}

	public override void Unbind()
	{
		base.Unbind();
		this.GuiShipDesign = null;
	}

	public void RefreshTooltip(object context)
	{
		if (this.GuiSlot != null)
		{
			this.SlotTooltip.Class = this.GuiSlot.TooltipClass;
			this.SlotTooltip.Content = this.GuiSlot.TooltipClass;
			this.SlotTooltip.Target = this.GuiSlot;
			this.SlotTooltip.Context = context;
		}
		else
		{
			this.SlotTooltip.ReleaseData();
		}
	}

	public void FeedbackEquipment()
	{
		this.JustSelectedMarker.Visible = true;
		this.JustSelectedMarker.StartAllModifiers(true, false);
	}

	protected override void Awake()
	{
		base.Awake();
		this.dragDropWindow = Gui.GuiService.GetWindow<DragDropWindow>(true);
	}

	protected override void RefreshCurrentFilter()
	{
		base.RefreshCurrentFilter();
		// A weapon-or-squadron-only slot that does not itself hold a Destruction module is
		// disabled as soon as any slot in the design holds one; the loop stops at the first match.
		if (this.GuiShipDesign != null && !this.GuiShipDesign.ShipDesign.Disposed && this.GuiSlot.IsWeaponOrSquadronOnly() && (this.GuiSlot.GuiModule == null || this.GuiSlot.GuiModule.ModuleCategory != ModuleCategory.Destruction))
		{
			int i = 0;
			while (i < this.GuiShipDesign.GuiSlots.Count)
			{
				GuiSlot guiSlot = this.GuiShipDesign.GuiSlots[i];
				if (guiSlot.GuiModule != null && guiSlot.GuiModule.ModuleCategory == ModuleCategory.Destruction)
				{
					this.AgeTransform.Enable = false;
					break;
				}
				i++;
			}
		}
		this.DirtyFading = true;
	}

	private void RefreshSlotCategory(AgeTransform item, string category, int index)
	{
		GuiElement guiElement = Gui.GetGuiElement(category);
		item.GetComponent<AgePrimitiveImage>().Image = Gui.GetTexture(guiElement, Gui.ImageSize.Small, null);
	}

	private void RefreshForDragDrop()
	{
		this.DragDropHighlightBackground.Visible = true;
		ShipDesignModuleDraggedItem shipDesignModuleDraggedItem = this.dragDropWindow.ShipDesignModuleDraggedItem;
		// Asks the slot definition whether the dragged module fits under the edited design's
		// prerequisites, and uses that answer both as the enabled state and as the valid-target
		// mark.
		bool canBeBound = this.GuiSlot.Slot.Definition.CanModuleBeBound(shipDesignModuleDraggedItem.GuiModule.ModuleDefinition, shipDesignModuleDraggedItem.EditedShipDesign.SlotPrerequisitesContext);
		this.AgeTransform.Enable = canBeBound;
		this.ValidTargetMarker.Visible = canBeBound;
		this.DirtyFading = true;
	}

	private void Update()
	{
		if (this.DirtyFading)
		{
			this.RefreshSlotFading(false);
			this.DirtyFading = false;
		}
	}

	private void RefreshSlotFading(bool instant)
	{
		ShipDesignModuleDraggedItem shipDesignModuleDraggedItem = this.dragDropWindow.ShipDesignModuleDraggedItem;
		PrerequisiteContext slotPrerequisitesContext = shipDesignModuleDraggedItem.EditedShipDesign.SlotPrerequisitesContext;
		// With neither a dragged nor a hovered module, only AgeTransform.Enable decides the fade.
		bool canBeBound = true;
		if (shipDesignModuleDraggedItem.GuiModule != null)
		{
			canBeBound = this.GuiSlot.Slot.Definition.CanModuleBeBound(shipDesignModuleDraggedItem.GuiModule.ModuleDefinition, slotPrerequisitesContext);
		}
		else if (shipDesignModuleDraggedItem.HoveredGuiModule != null)
		{
			canBeBound = this.GuiSlot.Slot.Definition.CanModuleBeBound(shipDesignModuleDraggedItem.HoveredGuiModule.ModuleDefinition, slotPrerequisitesContext);
		}
		// Full alpha needs both the enabled state and compatibility; otherwise alpha goes to the
		// transform's disabled fade factor, set directly when instant and animated through
		// FadeModifierSet otherwise.
		if (this.AgeTransform.Enable && canBeBound)
		{
			if (instant)
			{
				this.AgeTransform.Alpha = 1f;
				return;
			}
			this.FadeModifierSet.AnimateTo("AgeTransform", "Alpha", 1f);
		}
		else if (instant)
		{
			this.AgeTransform.Alpha = this.AgeTransform.FadeOnDisableFactor;
		}
		else
		{
			this.FadeModifierSet.AnimateTo("AgeTransform", "Alpha", this.AgeTransform.FadeOnDisableFactor);
		}
	}

	private void OnSlotUnequipCb(GameObject obj = null)
	{
		// Unequip requests are ignored while any drag-drop is in progress.
		if (!this.dragDropWindow.IsDragDropInProgress)
		{
			this.client.SendMessage("OnSlotUnequiped", this);
		}
	}

	private void OnDragStartedCb(GameObject obj = null)
	{
		this.client.SendMessage("OnSlotItemDragStarted", this);
	}
}
