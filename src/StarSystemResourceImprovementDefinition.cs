/// <summary>
/// An improvement of a colony that gives resources, as its GUI element tells.
/// </summary>
public class StarSystemResourceImprovementDefinition : StarSystemImprovementDefinition {
}
