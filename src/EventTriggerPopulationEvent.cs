/// <summary>
/// An answer of contextual diplomacy sets off population events, by their names, for the empire's
/// populations.
/// </summary>
public class EventTriggerPopulationEvent : GameEvent {
	public EventTriggerPopulationEvent(Empire empire, Empire targetEmpire, string[] populationEventDefinitions) : base(empire) {
		this.TargetEmpire = targetEmpire;
		this.PopulationEventDefinitions = populationEventDefinitions;
	}

	public Empire TargetEmpire { get; private set; }

	public string[] PopulationEventDefinitions { get; private set; }
}
