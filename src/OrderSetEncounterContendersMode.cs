using Amplitude.Unity.Game.Orders;

/// <summary>
/// An empire sets how its contenders in a group of an encounter take part in it; the encounter
/// repository executes it.
/// </summary>
public class OrderSetEncounterContendersMode : Order {
	public OrderSetEncounterContendersMode(GameEntityGUID encounterGUID, int groupIndex, int empireIndex, EncounterMode encounterMode) {
		this.EncounterGUID = encounterGUID;
		this.GroupIndex = groupIndex;
		this.EmpireIndex = empireIndex;
		this.EncounterMode = encounterMode;
	}

	public GameEntityGUID EncounterGUID { get; private set; }

	public int GroupIndex { get; private set; }

	public EncounterMode EncounterMode { get; private set; }
}
