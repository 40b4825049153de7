using System.Xml.Serialization;
using Amplitude.Unity.Framework;

/// <summary>
/// A hull of ship designs: the multiplier of the costs of the modules that it holds.
/// </summary>
public class HullDefinition : DatatableElement {
	[XmlAttribute]
	public float ModuleCostMultiplier { get; set; } = 1f;
}
