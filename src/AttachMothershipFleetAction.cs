/// <summary>
/// The fleet action by which a mothership's garrison holds an exploited star system; the system's
/// last planet gone, the action is canceled.
/// </summary>
public class AttachMothershipFleetAction : FleetAction {
}
