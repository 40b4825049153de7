/// <summary>
/// The docking slot of a fleet in the galaxy's 3D view, which the cursor can select.
/// </summary>
public class DockingSlotCursorTarget : CursorTarget {
}
