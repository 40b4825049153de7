using System.IO;

/// <summary>
/// What a fleet action costs the ship that pays for it: movement points, and resources from its
/// stock. The server computes them, and hands them to the clients with the action.
/// </summary>
public class FleetActionShipComputedCosts {
	public FleetActionShipComputedCosts(GameEntityGUID shipGUID, float movementPointsCost, EntityActionCost[] computedCosts) {
		this.ShipGUID = shipGUID;
		this.MovementPointsCost = movementPointsCost;
		this.ComputedCosts = computedCosts;
	}

	public GameEntityGUID ShipGUID { get; private set; }

	public float MovementPointsCost { get; private set; }

	public EntityActionCost[] ComputedCosts { get; private set; }

	public static void Serialize(BinaryWriter writer, FleetActionShipComputedCosts costs) {
		writer.Write(costs != null);
		if (costs == null) {
			return;
		}
		writer.Write(costs.ShipGUID);
		writer.Write(costs.MovementPointsCost);
		writer.Write(costs.ComputedCosts.Length);
		foreach (EntityActionCost cost in costs.ComputedCosts) {
			writer.Write(cost.ResourceName);
			writer.Write(cost.Value);
		}
	}

	public static FleetActionShipComputedCosts Deserialize(BinaryReader reader) {
		if (!reader.ReadBoolean()) {
			return null;
		}
		GameEntityGUID shipGUID = (GameEntityGUID)reader.ReadUInt64();
		float movementPointsCost = reader.ReadSingle();
		EntityActionCost[] computedCosts = new EntityActionCost[reader.ReadInt32()];
		for (int i = 0; i < computedCosts.Length; i++) {
			computedCosts[i] = new EntityActionCost { ResourceName = reader.ReadString(), Value = reader.ReadSingle() };
		}
		return new FleetActionShipComputedCosts(shipGUID, movementPointsCost, computedCosts);
	}
}
