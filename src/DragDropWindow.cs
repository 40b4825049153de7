using Amplitude.Unity.Gui;

/// <summary>
/// The window of the drag and drop: the item that follows the cursor with the module that the
/// player drags, and the one of the ship that the player drags. A drag of a module is in progress
/// while the item carries a module.
/// </summary>
public class DragDropWindow : GuiWindow {
	public ShipDesignModuleDraggedItem ShipDesignModuleDraggedItem;

	public ShipItemDragged ShipItemDragged;

	public bool IsDragDropInProgress {
		get { return this.ShipDesignModuleDraggedItem.GuiModule != null; }
	}
}
