using System.Collections.Generic;
using System.ComponentModel;

/// <summary>
/// The time bubbles that the empires hold over the galaxy's nodes, by node, and the changes of their
/// collection.
/// </summary>
public interface ITimeBubbleRepositoryService {
	event CollectionChangeEventHandler TimeBubblesCollectionChange;

	IEnumerable<TimeBubble> GetTimeBubbles(NodePosition nodePosition);
}
