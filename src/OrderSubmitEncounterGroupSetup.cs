using Amplitude.Unity.Game.Orders;

/// <summary>
/// The leader of a group of an encounter submits the group's setup, whose plan the group then
/// plays; the encounter repository executes it.
/// </summary>
public class OrderSubmitEncounterGroupSetup : Order {
	public OrderSubmitEncounterGroupSetup(GameEntityGUID encounterGUID, int groupIndex, EncounterGroupSetup setup) {
		this.EncounterGUID = encounterGUID;
		this.GroupIndex = groupIndex;
		this.Setup = setup;
	}

	public GameEntityGUID EncounterGUID { get; private set; }

	public int GroupIndex { get; private set; }

	public EncounterGroupSetup Setup { get; private set; }
}
