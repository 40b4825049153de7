using System.Collections;
using System.Collections.Generic;
using Amplitude;
using Amplitude.Unity.Framework;

/// <summary>
/// The application's provider of GUI wrappers: it keeps the end-game summaries that the GUI lists,
/// and wraps the empires, populations, faction traits, governments and battle plans that the GUI
/// shows.
/// </summary>
public class GuiWrapperProvider : Manager, IGuiWrapperProviderService {
	private readonly List<EndGameSummary> guiEndGameSummaries = new List<EndGameSummary>();

	public IList<EndGameSummary> GuiEndGameSummaries {
		get { return this.guiEndGameSummaries.AsReadOnly(); }
	}

	public override IEnumerator BindServices() {
		yield return base.BindServices();
		Services.AddService<IGuiWrapperProviderService>(this);
	}

	public void AddGuiEndGameSummary(EndGameSummary endGameSummary) {
		this.guiEndGameSummaries.Add(endGameSummary);
	}

	public void RemoveGuiEndGameSummary(EndGameSummary endGameSummary) {
		this.guiEndGameSummaries.Remove(endGameSummary);
	}

	public GuiBattlePlayCard GetGuiBattlePlayCard(EncounterPlayDefinition encounterPlayDefinition) {
		return new GuiBattlePlayCard(encounterPlayDefinition);
	}

	public GuiBattlePlayCard GetGuiBattlePlayCard(Amplitude.StaticString encounterPlayDefinitionName) {
		return new GuiBattlePlayCard(Databases.GetDatabase<EncounterPlayDefinition>().GetValue(encounterPlayDefinitionName));
	}

	public GuiEmpire GetGuiEmpire(Empire empire) {
		return new GuiEmpire(empire);
	}

	public GuiFactionTrait GetGuiFactionTrait(StaticString factionTraitName) {
		return new GuiFactionTrait(factionTraitName);
	}

	public GuiGovernment GetGuiGovernment(StaticString governmentName) {
		return new GuiGovernment(governmentName);
	}

	/// <summary>The resource of the name, if the resource datatable holds it.</summary>
	public GuiResource GetGuiResource(StaticString resourceName) {
		ResourceDefinition resourceDefinition;
		return Databases.GetDatabase<ResourceDefinition>().TryGetValue(resourceName, out resourceDefinition) ? new GuiResource(resourceDefinition) : null;
	}

	public GuiPopulationDefinition GetGuiPopulationDefinition(StaticString populationName) {
		return new GuiPopulationDefinition(populationName);
	}

	protected override void Releasing() {
		Services.RemoveService<IGuiWrapperProviderService>();
		base.Releasing();
	}
}
