using Amplitude;
using Amplitude.Unity.Framework;
using Amplitude.Unity.Simulation;

/// <summary>
/// A module of a ship: the simulation descriptor of its name gives its own powers (such as a
/// weapon's, and its kind), and what it adds to its ship.
/// </summary>
public class Module : SimulationObjectWrapper {
	public Module(StaticString name) : base(name) {
		this.AddDescriptor(Databases.GetDatabase<SimulationDescriptor>().GetValue(name), false);
	}
}
