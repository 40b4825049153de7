/// <summary>
/// The fleet action by which a mothership's garrison holds an exploited star system; the system's
/// last planet gone, the action is canceled.
/// </summary>
public class AttachMothershipFleetAction : FleetAction {
	/// <summary>Whether the ship's fleet holds an exploited star system as a mothership's garrison.</summary>
	public static bool IsMothershipAttached(Ship ship) {
		return ship.Fleet.Empire.GetAgency<DepartmentOfLabour>().GetEntityActionByEntityAndType<AttachMothershipFleetAction>(ship.Fleet) != null;
	}
}
