using System.Linq;
using System.Xml.Serialization;

/// <summary>
/// The movement points that a fleet action costs one ship of the fleet.
/// </summary>
public class FleetActionMovementCost {
	[XmlAttribute]
	public float Value { get; set; }

	/// <summary>
	/// The ship of the fleet with the most movement left pays the movement, and the definition's
	/// costs from its stock; false when no ship has the movement left.
	/// </summary>
	public bool ComputeShipCost(Fleet fleet, EntityActionDefinition definition, out FleetActionShipComputedCosts fleetShipComputedCosts) {
		Ship ship = fleet.Ships.OrderByDescending(candidate => candidate.RemainingMovement).FirstOrDefault();
		fleetShipComputedCosts = ship != null && ship.RemainingMovement >= this.Value ? new FleetActionShipComputedCosts(ship.GUID, this.Value, definition.Costs ?? new EntityActionCost[0]) : null;
		return fleetShipComputedCosts != null;
	}
}
