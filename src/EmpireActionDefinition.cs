/// <summary>
/// The definition of an action that an empire initiates.
/// </summary>
public abstract class EmpireActionDefinition : EntityActionDefinition {
}
