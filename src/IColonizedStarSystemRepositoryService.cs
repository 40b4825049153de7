using System;
using System.Collections.Generic;
using System.ComponentModel;

/// <summary>
/// Every colonized star system of the game, and the changes of their collection.
/// </summary>
public interface IColonizedStarSystemRepositoryService : IRepositoryService<ColonizedStarSystem> {
	event CollectionChangeEventHandler OnColonizedStarSystemCollectionChanged;

	event EventHandler<StarSystemStateChangedEventArgs> OnColonizedStarSystemStateChanged;

	IEnumerable<ColonizedStarSystem> GetValues();

	IEnumerable<ColonizedStarSystem> GetValues(NodePosition nodePosition);

	IEnumerable<ColonizedStarSystem> GetNeighboursAndCloseSystems(StarSystemNode node);
}
