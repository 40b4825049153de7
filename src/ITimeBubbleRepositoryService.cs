using System.ComponentModel;

/// <summary>
/// The time bubbles that the empires hold over the galaxy's nodes, and the changes of their
/// collection.
/// </summary>
public interface ITimeBubbleRepositoryService {
	event CollectionChangeEventHandler TimeBubblesCollectionChange;
}
