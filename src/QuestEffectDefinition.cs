using Amplitude.Unity.Framework;

/// <summary>
/// An effect that a quest puts on the game, from the quest effect datatable.
/// </summary>
public abstract class QuestEffectDefinition : DatatableElement {
}
