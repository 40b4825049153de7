/// <summary>
/// A fleet action that takes resources from the star system where the fleet stands. No action of
/// this game derives from it; the contextual diplomacy tells it from the other actions.
/// </summary>
public abstract class TransferResourcesFleetAction : FleetAction {
}
