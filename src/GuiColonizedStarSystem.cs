/*
 * Wraps a colonized star system for display. It reads defense values and troop counts from the
 * system's properties on every call, so nothing is cached. FormatTroops lists each troop type in
 * enum order with its count.
 */
using System;
using System.Linq;

/// <summary>
/// What the GUI shows of an empire's colony: its defense and its troops.
/// </summary>
public class GuiColonizedStarSystem : IOwnershipProvider {
	public GuiColonizedStarSystem(ColonizedStarSystem colonizedStarSystem) {
		this.ColonizedStarSystem = colonizedStarSystem;
	}

	public ColonizedStarSystem ColonizedStarSystem { get; private set; }

	public float DefenseStock {
		get { return this.ColonizedStarSystem.GetPropertyValue(SimulationProperties.StarSystem.Defense); }
	}

	public float DefenseMax {
		get { return this.ColonizedStarSystem.GetPropertyValue(SimulationProperties.StarSystem.MaximumDefense); }
	}

	public float DefenseNet {
		get { return this.ColonizedStarSystem.GetPropertyValue(SimulationProperties.StarSystem.NetDefense); }
	}

	public float DefenseRatio {
		// Gives zero when the maximum is not positive, which avoids a division by zero; for
		// example, a stock of 30 with a maximum of 120 gives 0.25.
		get { return this.DefenseMax > 0f ? this.DefenseStock / this.DefenseMax : 0f; }
	}

	public int GetTroopCount(GroundBattleTroopType troopType) {
		// The property is named by the enum value's text, and the int cast truncates any fraction
		// toward zero.
		return (int)this.ColonizedStarSystem.GetPropertyValue(troopType.ToString());
	}

	public string FormatTroops() {
		// For example, counts of 3 and 0 for two troop types give "3 A, 0 B", where A and B are
		// the type names as ToString writes them.
		return string.Join(", ", Enum.GetValues(typeof(GroundBattleTroopType)).Cast<GroundBattleTroopType>().Select(troopType => this.GetTroopCount(troopType) + " " + troopType));
	}
}
