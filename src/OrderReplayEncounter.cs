using Amplitude.Unity.Game.Orders;

/// <summary>
/// A player asks that an encounter's battle be fought again; no part of this game replays a
/// battle, so the order fails.
/// </summary>
public class OrderReplayEncounter : Order {
	public OrderReplayEncounter(GameEntityGUID encounterGUID) {
		this.EncounterGUID = encounterGUID;
	}

	public GameEntityGUID EncounterGUID { get; private set; }
}
