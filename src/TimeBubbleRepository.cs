using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

/// <summary>
/// Holds the time bubbles of the game. No part of this game makes one, so it holds none and its
/// collection never changes.
/// </summary>
public class TimeBubbleRepository : ServiceGameAncillary<ITimeBubbleRepositoryService>, ITimeBubbleRepositoryService {
	private readonly List<TimeBubble> timeBubbles = new List<TimeBubble>();

	public event CollectionChangeEventHandler TimeBubblesCollectionChange;

	public IEnumerable<TimeBubble> GetTimeBubbles(NodePosition nodePosition) {
		return this.timeBubbles.Where(timeBubble => timeBubble.NodePosition == nodePosition);
	}
}
