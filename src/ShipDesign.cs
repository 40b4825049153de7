using System.Collections.Generic;
using System.Linq;
using Amplitude;
using Amplitude.Unity.Framework;
using Amplitude.Unity.Simulation;

/// <summary>
/// A design of ship that an empire can build: its slots, with the modules bound to them.
/// It is its empire's own, which may edit it unless the game made it uneditable or hidden; its
/// costs are those of its modules' definitions. A design that the game no longer holds is disposed.
/// </summary>
public class ShipDesign : IConstructible {
	public ShipDesign(StaticString name) {
		this.Name = name;
		this.Slots = new List<Slot>();
	}

	public StaticString Name { get; private set; }

	public List<Slot> Slots { get; private set; }

	public List<StaticString> ModuleNames {
		get { return this.Slots.Where(slot => slot.ModuleDefinition != null).Select(slot => slot.ModuleDefinition.Name).ToList(); }
	}

	public HullDefinition Hull { get; set; }

	public Empire Empire { get; set; }

	public bool Editable { get; set; }

	public bool Hidden { get; set; }

	public string LocalizedName {
		get { return this.Name; }
	}

	/// <summary>The name that the game gave it; designs keep their names in this game.</summary>
	public StaticString DefaultName {
		get { return this.Name; }
	}

	public bool Disposed {
		get { return !Services.GetService<IShipDesignRepositoryService>().GetValues().Contains(this); }
	}

	/// <summary>What a slot's prerequisites read: the design's empire.</summary>
	public PrerequisiteContext SlotPrerequisitesContext {
		get { return new PrerequisiteContext(this.Empire.SimulationObject); }
	}

	public IEnumerable<ICost> Costs {
		get {
			IDatabase<ModuleDefinition> moduleDefinitions = Databases.GetDatabase<ModuleDefinition>(false);
			return this.ModuleNames.Select(name => moduleDefinitions.GetValue(name)).Where(definition => definition != null && definition.Costs != null).SelectMany(definition => definition.Costs);
		}
	}

	public bool CanBeEditedBy(Empire empire) {
		return this.Editable && !this.Hidden && this.Empire == empire;
	}
}
