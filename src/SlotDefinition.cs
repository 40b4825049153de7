using Amplitude;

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
}
