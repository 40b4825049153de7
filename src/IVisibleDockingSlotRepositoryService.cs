/// <summary>
/// The fleets' docking slots that the galaxy's 3D view shows.
/// </summary>
public interface IVisibleDockingSlotRepositoryService {
	DockingSlotCursorTarget GetDockingSlotWithFleet(Fleet fleet);
}
