using Amplitude;

/// <summary>
/// The GUI's wrapper of a battle plan, as its card shows it.
/// </summary>
public class GuiBattlePlayCard {
	public GuiBattlePlayCard(EncounterPlayDefinition encounterPlayDefinition) {
		this.EncounterPlayDefinition = encounterPlayDefinition;
	}

	public EncounterPlayDefinition EncounterPlayDefinition { get; private set; }

	public StaticString Name {
		get { return this.EncounterPlayDefinition.Name; }
	}

	public string TooltipClass {
		get { return "BattlePlayCard"; }
	}
}
