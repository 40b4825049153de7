using System.Xml.Serialization;
using Amplitude;
using Amplitude.Unity.Framework;

/// <summary>
/// A simulation element that a colonized object copies to the object it stands on, for a category
/// of objects.
/// </summary>
public abstract class PropagatedSimulationElementDefinition : DatatableElement {
	public static readonly StaticString CategoryPlanet = "Planet";

	[XmlAttribute("Category")]
	public string XmlSerializableCategory {
		get { return this.Category; }
		set { this.Category = value; }
	}

	[XmlIgnore]
	public StaticString Category { get; set; }
}
