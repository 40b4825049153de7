using Amplitude;
using Amplitude.Unity.Simulation;

/// <summary>
/// A slot of a hull: its size, the module categories that it takes (all when none is given), the
/// multiplier of its modules' effects and costs, its own costs, and its marker on the hull.
/// </summary>
public class SlotDefinition {
	public StaticString Name { get; set; }

	public ModuleCategory[] RestrictedModuleCategories { get; set; }

	public bool IsLargeSlot { get; set; }

	public bool ShowPositionMarker { get; set; }

	public float PositionMarkerAngle { get; set; }

	public float EffectMultiplier { get; set; } = 1f;

	public float ModuleCostMultiplier { get; set; } = 1f;

	public ICost[] Costs { get; set; }

	/// <summary>Whether the slot takes the module: of a category that it takes (its prerequisites are its categories).</summary>
	public bool CanModuleBeBound(ModuleDefinition moduleDefinition, PrerequisiteContext context) {
		return this.RestrictedModuleCategories == null || this.RestrictedModuleCategories.Length == 0 || System.Array.IndexOf(this.RestrictedModuleCategories, moduleDefinition.Category) >= 0;
	}
}
