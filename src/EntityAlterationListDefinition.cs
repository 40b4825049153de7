using System.Xml.Serialization;

/// <summary>
/// A list of alterations that an entity action applies together on an entity.
/// </summary>
public class EntityAlterationListDefinition {
	[XmlElement("Alteration")]
	public EntityAlterationDefinition[] AlterationDefinitions { get; set; }
}
