using UnityEngine;

/// <summary>
/// The galaxy view's objects of the game's entities, by the entities' ids.
/// </summary>
public interface IGalaxyEntityFactoryService {
	bool TryGetValue(GameEntityGUID guid, out GameObject gameObject);
}
