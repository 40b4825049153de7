/// <summary>
/// A fleet action that moves the fleet to another node. No action of this game derives from it; the
/// contextual diplomacy tells it from the other actions.
/// </summary>
public abstract class MoveToFleetAction : FleetAction {
}
