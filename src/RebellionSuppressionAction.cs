using System.Xml.Serialization;
using Amplitude.Unity.Framework;

/// <summary>
/// An action by which an empire holds a rebellion back, from its datatable: how much it lowers the
/// rebellion value.
/// </summary>
public class RebellionSuppressionAction : DatatableElement {
	[XmlAttribute("Suppression")]
	public float Suppression { get; set; }
}
