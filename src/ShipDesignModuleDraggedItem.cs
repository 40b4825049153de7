/*
 * Icon that follows the cursor while a module is dragged, holding the source item, the module, the
 * hovered module and the design being edited, which the slot items read during the drag.
 */
using Amplitude.Unity.Gui;
using UnityEngine;

public class ShipDesignModuleDraggedItem : GuiBehaviour, IDraggedItem
{
	public AgePrimitiveImage Icon;

	// Properties
	public GuiBehaviour SourceItem { get; set; }
	public GuiModule GuiModule { get; set; }
	public GuiModule HoveredGuiModule { get; set; }
	public ShipDesign EditedShipDesign { get; set; }

	AgeTransform IDraggedItem.AgeTransform
	{
		get
		{
			return base.AgeTransform;
		}
	}

	public void OnDragStarted()
	{
		// GuiModule must be set before the drag starts.
		this.Icon.Image = this.GuiModule.GetImage(Gui.ImageSize.Small);
	}

	public void OnDragCancelled()
	{
	}

	public void OnDragUpdated()
	{
		// Centres the icon on the cursor, not its top-left corner.
		base.AgeTransform.CenterX = AgeManager.Instance.Cursor.x;
		base.AgeTransform.CenterY = AgeManager.Instance.Cursor.y;
	}
}
