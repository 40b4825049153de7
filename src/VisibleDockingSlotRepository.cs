using System.Collections;
using Amplitude.Unity.Framework;

/// <summary>
/// The fleets' docking slots that the galaxy's 3D view shows. The 3D view is the engine scene's and
/// is not drawn here, so no slot is visible.
/// </summary>
public class VisibleDockingSlotRepository : GameAncillary, IVisibleDockingSlotRepositoryService {
	public override IEnumerator BindServices(IServiceContainer serviceContainer) {
		yield return base.BindServices(serviceContainer);
		serviceContainer.AddService<IVisibleDockingSlotRepositoryService>(this);
	}

	public override void UnbindServices(IServiceContainer serviceContainer) {
		serviceContainer.RemoveService<IVisibleDockingSlotRepositoryService>();
		base.UnbindServices(serviceContainer);
	}

	public DockingSlotCursorTarget GetDockingSlotWithFleet(Fleet fleet) {
		return null;
	}
}
