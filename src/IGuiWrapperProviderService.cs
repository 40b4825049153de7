/// <summary>
/// Provides the GUI's wrappers of the game's objects.
/// </summary>
public interface IGuiWrapperProviderService {
	void AddGuiEndGameSummary(EndGameSummary endGameSummary);

	void RemoveGuiEndGameSummary(EndGameSummary endGameSummary);

	GuiBattlePlayCard GetGuiBattlePlayCard(EncounterPlayDefinition encounterPlayDefinition);

	GuiBattlePlayCard GetGuiBattlePlayCard(Amplitude.StaticString encounterPlayDefinitionName);

	GuiEmpire GetGuiEmpire(Empire empire);
}
