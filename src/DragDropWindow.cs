using Amplitude.Unity.Gui;

/// <summary>
/// The window of the drag and drop: the item that follows the cursor with the module that the
/// player drags. A drag is in progress while the item carries a module.
/// </summary>
public class DragDropWindow : GuiWindow {
	public ShipDesignModuleDraggedItem ShipDesignModuleDraggedItem;

	public bool IsDragDropInProgress {
		get { return this.ShipDesignModuleDraggedItem.GuiModule != null; }
	}
}
