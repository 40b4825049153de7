using Amplitude;
using Amplitude.Unity.Framework;
using Amplitude.Unity.Simulation;

/// <summary>
/// A module of a ship, in a slot of its section: the simulation descriptor of its name gives its own
/// powers (such as a weapon's, and its kind), and what it adds to its ship; the module datatable may
/// define it for the ship designs' slots.
/// </summary>
public class Module : SimulationObjectWrapper {
	public Module(StaticString name) : base(name) {
		this.AddDescriptor(Databases.GetDatabase<SimulationDescriptor>().GetValue(name), false);
		this.ModuleDefinition = Databases.GetDatabase<ModuleDefinition>().GetValue(name);
	}

	public Slot Slot { get; set; }

	public ModuleDefinition ModuleDefinition { get; private set; }
}
