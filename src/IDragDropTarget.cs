/// <summary>
/// A GUI element on which a dragged item may be dropped: it is told as a drag starts, moves (and
/// tells whether the cursor is on it) and is cancelled.
/// </summary>
public interface IDragDropTarget {
	void OnDragDropStarted();

	void OnDragDropUpdated(out bool isHovered);

	void OnDragDropCancelled();
}
