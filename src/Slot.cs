using System;

/// <summary>
/// A slot of a ship, of its definition, and the module bound to it, if any. The slots whose edition
/// follows this one's (its symmetrical twins) listen to it.
/// </summary>
public class Slot {
	public Slot(SlotDefinition definition) {
		this.Definition = definition;
	}

	public event EventHandler ModuleBound;

	public SlotDefinition Definition { get; private set; }

	public ModuleDefinition ModuleDefinition { get; private set; }

	public Slot[] EditingListeners { get; set; }

	public void BindModule(ModuleDefinition moduleDefinition) {
		this.ModuleDefinition = moduleDefinition;
		if (this.ModuleBound != null) {
			this.ModuleBound(this, EventArgs.Empty);
		}
	}
}
