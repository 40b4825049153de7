using Amplitude;
using Amplitude.Unity.Framework;

/// <summary>
/// A trait of a faction, from the faction trait datatable.
/// </summary>
public class FactionTrait : DatatableElement {
	public static readonly StaticString AffinityMappingUnitedEmpire = "AffinityMappingUnitedEmpire";
}
