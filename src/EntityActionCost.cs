using System.Xml.Serialization;

/// <summary>
/// An amount of a resource that an entity action, a module or a slot costs.
/// </summary>
public class EntityActionCost : ICost {
	[XmlAttribute]
	public string ResourceName { get; set; }

	[XmlAttribute]
	public float Value { get; set; }
}
