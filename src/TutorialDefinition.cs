using Amplitude.Unity.Framework;

/// <summary>
/// A tutorial from the tutorial datatable, which the quest manager loads with the quests; this game
/// ships none.
/// </summary>
public class TutorialDefinition : DatatableElement {
}
