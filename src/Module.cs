using Amplitude.Unity.Simulation;

/// <summary>
/// A module of a ship's section, in its slot, of its definition.
/// </summary>
public class Module : SimulationObjectWrapper {
	public Module(Slot slot, ModuleDefinition moduleDefinition) : base(moduleDefinition.Name) {
		this.Slot = slot;
		this.ModuleDefinition = moduleDefinition;
	}

	public Slot Slot { get; private set; }

	public ModuleDefinition ModuleDefinition { get; private set; }
}
