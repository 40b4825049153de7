using System;
using Amplitude;

/// <summary>
/// Says which property of a battle's thing changed in the galaxy view, and by how much.
/// </summary>
public class GalaxyEncounterEntitySimulationPropertyChangedEventArgs : EventArgs {
	public GalaxyEncounterEntitySimulationPropertyChangedEventArgs(StaticString propertyName, float deltaValue) {
		this.PropertyName = propertyName;
		this.DeltaValue = deltaValue;
	}

	public StaticString PropertyName { get; private set; }

	public float DeltaValue { get; private set; }
}
