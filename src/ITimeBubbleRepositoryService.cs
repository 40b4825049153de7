using System.Collections.Generic;

/// <summary>
/// Every time bubble of the game, by the node where it stands.
/// </summary>
public interface ITimeBubbleRepositoryService {
	IEnumerable<TimeBubble> GetTimeBubbles(NodePosition nodePosition);
}
