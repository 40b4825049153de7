using System;

/// <summary>
/// Says which ship design was added to or removed from the ship design repository.
/// </summary>
public class ShipDesignRepositoryChangeEventArgs : EventArgs {
	public ShipDesignRepositoryChangeEventArgs(ShipDesignRepositoryChangeAction action, ShipDesign shipDesign) {
		this.Action = action;
		this.ShipDesign = shipDesign;
	}

	public ShipDesignRepositoryChangeAction Action { get; private set; }

	public ShipDesign ShipDesign { get; private set; }
}
