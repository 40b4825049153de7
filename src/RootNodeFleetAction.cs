/// <summary>
/// A fleet action that roots the fleet in the node where it stands. No job of this game brings one
/// in; the contextual diplomacy tells it from the other actions.
/// </summary>
public abstract class RootNodeFleetAction : FleetAction {
}
