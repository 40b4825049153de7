/// <summary>
/// A fleet action that takes resources from the star system where the fleet stands. No job of this
/// game brings one in; the contextual diplomacy tells it from the other actions.
/// </summary>
public abstract class TransferResourcesFleetAction : FleetAction {
}
