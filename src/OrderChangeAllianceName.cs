using Amplitude.Unity.Game.Orders;

/// <summary>
/// A member renames its alliance; the alliance repository executes it.
/// </summary>
public class OrderChangeAllianceName : Order {
	public OrderChangeAllianceName(GameEntityGUID allianceGUID, string name) {
		this.AllianceGUID = allianceGUID;
		this.Name = name;
	}

	public GameEntityGUID AllianceGUID { get; private set; }

	public string Name { get; private set; }
}
