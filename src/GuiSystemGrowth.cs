using System.Linq;
using UnityEngine;

/// <summary>
/// A colony's growth as the GUI shows it: its stock and the room to the next population, both
/// counted from the limit of its current population, its net growth and its next change.
/// </summary>
public class GuiSystemGrowth {
	private readonly ColonizedStarSystem colonizedStarSystem;

	public GuiSystemGrowth(ColonizedStarSystem colonizedStarSystem) {
		this.colonizedStarSystem = colonizedStarSystem;
	}

	public float RelativeSystemGrowthStock {
		get { return this.colonizedStarSystem.GetPropertyValue(SimulationProperties.StarSystem.SystemGrowthStock) - this.GetGrowthLimit(0); }
	}

	public float RelativeSystemGrowthMax {
		get { return this.GetGrowthLimit(1) - this.GetGrowthLimit(0); }
	}

	public float NetSystemGrowth {
		get { return this.colonizedStarSystem.GetPropertyValue(SimulationProperties.StarSystem.NetSystemGrowth); }
	}

	/// <summary>The turns before the stock reaches the next population's limit; -1 without growth.</summary>
	public int TurnsBeforeChange {
		get { return this.NetSystemGrowth > 0f ? System.Math.Max(0, Mathf.CeilToInt((this.RelativeSystemGrowthMax - this.RelativeSystemGrowthStock) / this.NetSystemGrowth)) : -1; }
	}

	public Population NextChangingPopulation {
		get { return this.TurnsBeforeChange >= 0 ? this.colonizedStarSystem.GetPopulationsByGrowthScore().FirstOrDefault() : null; }
	}

	public PopulationChange NextChange {
		get { return this.NextChangingPopulation != null ? PopulationChange.Growth : PopulationChange.None; }
	}

	private float GetGrowthLimit(int morePopulation) {
		return DepartmentOfTheInterior.ComputeGrowthLimit(this.colonizedStarSystem, this.colonizedStarSystem.PopulationCount + morePopulation, null);
	}
}
