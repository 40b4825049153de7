using System.Xml.Serialization;
using Amplitude.Unity.Framework;

/// <summary>
/// An action that an empire may take on its elections, from the election action datatable, under
/// the governments that it names.
/// </summary>
public class ElectionActionDefinition : DatatableElement {
	[XmlElement("Government")]
	public string[] Governments { get; set; }
}
