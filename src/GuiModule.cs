using Amplitude;

/// <summary>
/// What the GUI shows of a ship's module: its category, and its properties and descriptors.
/// </summary>
public class GuiModule : GuiWrapper {
	private GuiModule(Module module) : base(module.ModuleDefinition.Name) {
		this.Module = module;
	}

	public Module Module { get; private set; }

	public ModuleDefinition ModuleDefinition {
		get { return this.Module.ModuleDefinition; }
	}

	public ModuleCategory ModuleCategory {
		get { return this.Module.ModuleDefinition.Category; }
	}

	public override string TooltipClass {
		get { return "Module"; }
	}

	/// <summary>Wraps a module, of a ship or of a design in edition alike.</summary>
	public static GuiModule Create(Module module, bool inEdition) {
		return new GuiModule(module);
	}

	public float GetPropertyValue(StaticString propertyName) {
		return this.Module.GetPropertyValue(propertyName);
	}

	public bool HasDescriptor(StaticString name) {
		return this.Module.SimulationObject.Tags.Contains(name);
	}
}
