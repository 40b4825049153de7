using System.Xml.Serialization;

/// <summary>
/// A kind of special node of the galaxy: its class, and the effects, by their descriptors, that it
/// has where it stands.
/// </summary>
public class SpecialNodeDefinition : NodeEffectDefinition {
	[XmlAttribute]
	public string DefaultClass { get; set; }
}
