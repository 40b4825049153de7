/// <summary>
/// The coordination requests between the allies of the player's alliance, and whether the player
/// sees them.
/// </summary>
public interface ICoordinationRequestRepositoryService {
	void SetRequestToggle(bool requestsShown);
}
