/*
 * Hands out the GUI's wrapper for a game object: an empire, or a definition found by name.
 * End-game summaries are the only wrappers that callers add and remove. Battle play cards can be
 * requested by definition or by name.
 */
using Amplitude;

/// <summary>
/// Provides the GUI's wrappers of the game's objects.
/// </summary>
public interface IGuiWrapperProviderService {
	void AddGuiEndGameSummary(EndGameSummary endGameSummary);

	void RemoveGuiEndGameSummary(EndGameSummary endGameSummary);

	GuiEmpire GetGuiEmpire(Empire empire);

	GuiPopulationDefinition GetGuiPopulationDefinition(StaticString populationName);

	GuiFactionTrait GetGuiFactionTrait(StaticString factionTraitName);

	GuiGovernment GetGuiGovernment(StaticString governmentName);

	GuiBattlePlayCard GetGuiBattlePlayCard(EncounterPlayDefinition encounterPlayDefinition);

	GuiBattlePlayCard GetGuiBattlePlayCard(Amplitude.StaticString encounterPlayDefinitionName);

	GuiResource GetGuiResource(StaticString resourceName);
}
