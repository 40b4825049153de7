/// <summary>
/// A fleet action that moves the fleet to another node. No job of this game brings one in; the
/// contextual diplomacy tells it from the other actions.
/// </summary>
public abstract class MoveToFleetAction : FleetAction {
}
