using System.Xml.Serialization;
using Amplitude.Unity.Framework;

/// <summary>
/// A status of a star system's happiness, which the system has from the threshold of happiness up
/// to the next status's.
/// </summary>
public class HappinessStatusDefinition : DatatableElement {
	[XmlAttribute]
	public float Threshold { get; set; }
}
