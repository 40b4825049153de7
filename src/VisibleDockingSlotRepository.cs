/// <summary>
/// The fleets' docking slots that the galaxy's 3D view shows. The 3D view is the engine scene's and
/// is not drawn here, so no slot is visible.
/// </summary>
public class VisibleDockingSlotRepository : ServiceGameAncillary<IVisibleDockingSlotRepositoryService>, IVisibleDockingSlotRepositoryService {
	public DockingSlotCursorTarget GetDockingSlotWithFleet(Fleet fleet) {
		return null;
	}
}
