using System.ComponentModel;

/// <summary>
/// Holds the time bubbles of the game. No part of this game makes one, so it holds none and its
/// collection never changes.
/// </summary>
public class TimeBubbleRepository : ServiceGameAncillary<ITimeBubbleRepositoryService>, ITimeBubbleRepositoryService {
	public event CollectionChangeEventHandler TimeBubblesCollectionChange;
}
