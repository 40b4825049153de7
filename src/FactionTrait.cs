using System.Xml.Serialization;
using Amplitude;
using Amplitude.Unity.Framework;

/// <summary>
/// A trait of a faction, from the faction trait datatable; a trait may name the affinity of a
/// population that the faction starts with.
/// </summary>
public class FactionTrait : DatatableElement {
	public static readonly StaticString AffinityMappingUnitedEmpire = "AffinityMappingUnitedEmpire";

	[XmlAttribute("Affinity")]
	public string Affinity { get; set; }
}
