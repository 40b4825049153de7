
/// <summary>
/// The coordination requests between allies: whether the player sees them (the end turn window's
/// request toggle). No alliance forms under this code's rules, so no request is made.
/// </summary>
public class CoordinationRequestRepository : ServiceGameAncillary<ICoordinationRequestRepositoryService>, ICoordinationRequestRepositoryService {
	public bool RequestsShown { get; private set; }

	public void SetRequestToggle(bool requestsShown) {
		this.RequestsShown = requestsShown;
	}
}
