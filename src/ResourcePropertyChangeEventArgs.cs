using System;
using Amplitude;
using Amplitude.Unity.Simulation;

/// <summary>
/// The stock of a resource has changed where it lies.
/// </summary>
public class ResourcePropertyChangeEventArgs : EventArgs {
	public ResourcePropertyChangeEventArgs(SimulationObject location, StaticString resourceName) {
		this.Location = location;
		this.ResourceName = resourceName;
	}

	public SimulationObject Location { get; private set; }

	public StaticString ResourceName { get; private set; }
}
