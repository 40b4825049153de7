using System.Xml.Serialization;
using Amplitude.Unity.Framework;

/// <summary>
/// A design that the game gives, from the ship design datatable: whether it may be inspected even
/// when it is hidden or not editable.
/// </summary>
public class ShipDesignDefinition : DatatableElement {
	[XmlAttribute]
	public bool InspectionBypass { get; set; }
}
