using System.Xml.Serialization;

/// <summary>
/// An amount of a resource that an entity action costs.
/// </summary>
public class EntityActionCost {
	[XmlAttribute]
	public string ResourceName { get; set; }

	[XmlAttribute]
	public float Value { get; set; }
}
