/*
 * A repository of ship designs that lists them and raises ShipDesignRepositoryChange when they
 * change.
 */
using System;
using System.Collections.Generic;

public interface IShipDesignRepositoryService : IRepositoryService<ShipDesign> {
	event EventHandler<ShipDesignRepositoryChangeEventArgs> ShipDesignRepositoryChange;

	IEnumerable<ShipDesign> GetValues();
}
