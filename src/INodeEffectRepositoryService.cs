using System.Collections.Generic;

/// <summary>
/// Every effect on the nodes of the galaxy.
/// </summary>
public interface INodeEffectRepositoryService {
	/// <summary>Adds the effects on the node to the list.</summary>
	void GetEffectsOnNode(GameEntityGUID nodeGUID, List<NodeEffect> nodeEffects);
}
