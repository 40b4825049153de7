/// <summary>
/// The definition of the fleet action that colonizes a whole star system at once.
/// </summary>
public class SuperColonizeFleetActionDefinition : EntityActionDefinition {
}
