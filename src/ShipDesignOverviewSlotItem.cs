/*
 * Draws a slot as a small sector in the overview with the category filter fixed to All: an empty
 * slot is drawn as a white ring and an equipped slot as a full blue disc.
 */
using Amplitude;
using Amplitude.Unity.Gui;
using UnityEngine;

public class ShipDesignOverviewSlotItem : ShipDesignBaseSlotItem
{
	public AgePrimitiveSector SlotSector;

	public Color EquippedSlotColor = Color.blue;

	public Color EmptySlotColor = Color.white;

	private const float InnerCircleRatio = 0.8f;

	private const float StandardWidth = 16f;

	public void Bind(GuiSlot guiSlot, Vector2 position, object context, GameObject client)
	{
		base.Bind(guiSlot, position, client, context, StandardWidth, ShipDesignEditionPanel.ModuleCategoryFilter.All);
		this.SlotTooltip.Class = this.GuiSlot.TooltipClass;
		this.SlotTooltip.Target = this.GuiSlot;
		this.SlotTooltip.Context = context;
		if (this.GuiSlot.Slot.ModuleDefinition == null)
		{
			this.SlotSector.TintColor = this.EmptySlotColor;
			// The ring's inner radius is 0.8 of the outer radius; with MaxRadius 8, MinRadius is
			// 6.4.
			this.SlotSector.MinRadius = this.SlotSector.MaxRadius * InnerCircleRatio;
			this.SlotTooltip.Content = this.GuiSlot.TooltipClass;
		}
		else
		{
			this.SlotSector.TintColor = this.EquippedSlotColor;
			this.SlotSector.MinRadius = 0f;
			// An equipped slot's tooltip names its module; an empty slot's tooltip uses the slot's
			// tooltip class.
			this.SlotTooltip.Content = this.GuiSlot.Slot.ModuleDefinition.Name;
		}
	}
}
