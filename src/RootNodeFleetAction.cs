/// <summary>
/// A fleet action that roots the fleet in the node where it stands. No action of this game derives
/// from it; the contextual diplomacy tells it from the other actions.
/// </summary>
public abstract class RootNodeFleetAction : FleetAction {
}
