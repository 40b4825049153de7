/// <summary>
/// A fleet action button for the one action definition that it loads, with nothing of its own.
/// </summary>
public class GenericFleetActionButton : FleetActionButton {
}
