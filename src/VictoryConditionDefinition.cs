using Amplitude.Unity.Framework;

/// <summary>
/// A way to win the game, from the victory condition datatable.
/// </summary>
public class VictoryConditionDefinition : DatatableElement {
}
