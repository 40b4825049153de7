/// <summary>
/// The docking slots that the galaxy's 3D view shows; the engine's scene would hold them.
/// </summary>
public interface IVisibleDockingSlotRepositoryService {
	DockingSlotCursorTarget GetDockingSlotWithFleet(Fleet fleet);
}
