using System.Collections;
using Amplitude.Unity.Framework;

/// <summary>
/// The coordination requests between allies: whether the player sees them (the end turn window's
/// request toggle). No alliance forms under this code's rules, so no request is made.
/// </summary>
public class CoordinationRequestRepository : GameAncillary, ICoordinationRequestRepositoryService {
	public bool RequestsShown { get; private set; }

	public override IEnumerator BindServices(IServiceContainer serviceContainer) {
		yield return base.BindServices(serviceContainer);
		serviceContainer.AddService<ICoordinationRequestRepositoryService>(this);
	}

	public override void UnbindServices(IServiceContainer serviceContainer) {
		serviceContainer.RemoveService<ICoordinationRequestRepositoryService>();
		base.UnbindServices(serviceContainer);
	}

	public void SetRequestToggle(bool requestsShown) {
		this.RequestsShown = requestsShown;
	}
}
