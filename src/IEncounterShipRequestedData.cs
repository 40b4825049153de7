/// <summary>
/// What an encounter tells of one of its ships: the ship, and its properties.
/// </summary>
public interface IEncounterShipRequestedData {
	Ship Ship { get; }

	float GetPropertyValue(Amplitude.StaticString propertyName);
}
