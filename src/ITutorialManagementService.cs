/// <summary>
/// The tutorial: the keys of what the player is shown, which open its lessons.
/// </summary>
public interface ITutorialManagementService {
	void AddKey(string key);

	void RemoveKey(string key);
}
