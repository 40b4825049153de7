using Amplitude;

/// <summary>
/// A ship set up for an encounter; it is destroyed once it has no health left.
/// </summary>
public class EncounterShipSetup : IEncounterShipRequestedData {
	public EncounterShipSetup(Ship ship) {
		this.Ship = ship;
	}

	public Ship Ship { get; private set; }

	public bool IsDestroyed {
		get { return this.Ship.Health <= 0f; }
	}

	public StaticString RoleName {
		get { return this.Ship.GetDescriptorNameFromType("ShipRole"); }
	}

	/// <summary>The damage that it took in the encounter.</summary>
	public float DamageReceived { get; internal set; }

	public float GetPropertyValue(StaticString propertyName) {
		return this.Ship.GetPropertyValue(propertyName);
	}
}
