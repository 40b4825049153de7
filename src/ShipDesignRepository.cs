/*
 * Keeps registered ship designs in a list in registration order, which GetValues returns as is.
 * ShipDesignRepositoryChange is raised after each add and after each removal that succeeds.
 * Releasing clears the list after the base release.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Holds the ship designs of the game's empires and raises ShipDesignRepositoryChange when one is
/// registered or unregistered.
/// </summary>
public class ShipDesignRepository : ServiceGameAncillary<IShipDesignRepositoryService>, IShipDesignRepositoryService {
	private readonly List<ShipDesign> shipDesigns = new List<ShipDesign>();

	public event EventHandler<ShipDesignRepositoryChangeEventArgs> ShipDesignRepositoryChange;

	public IEnumerable<ShipDesign> GetValues() {
		return this.shipDesigns;
	}

	public void Register(ShipDesign shipDesign) {
		// A design registered twice is listed twice, and each Unregister call removes one copy.
		this.shipDesigns.Add(shipDesign);
		this.NotifyChange(ShipDesignRepositoryChangeAction.Add, shipDesign);
	}

	public void Unregister(ShipDesign shipDesign) {
		// Unregistering a design that is not in the list raises no event.
		if (this.shipDesigns.Remove(shipDesign)) {
			this.NotifyChange(ShipDesignRepositoryChangeAction.Remove, shipDesign);
		}
	}

	protected override void Releasing() {
		base.Releasing();
		this.shipDesigns.Clear();
	}

	private void NotifyChange(ShipDesignRepositoryChangeAction action, ShipDesign shipDesign) {
		if (this.ShipDesignRepositoryChange != null) {
			this.ShipDesignRepositoryChange(this, new ShipDesignRepositoryChangeEventArgs(action, shipDesign));
		}
	}
}
