/// <summary>
/// The definition of the fleet action that launches a probe: the movement that one of the fleet's
/// ships spends on it.
/// </summary>
public class LaunchProbeFleetActionDefinition : EntityActionDefinition {
	public FleetActionMovementCost MovementCost { get; set; }
}
