using System.Xml.Serialization;
using Amplitude.Unity.Framework;

/// <summary>
/// A resource of the resource datatable, of its type.
/// </summary>
public class ResourceDefinition : DatatableElement {
	public enum Type {
		Common,
		Strategic,
	}

	[XmlAttribute("Type")]
	public Type ResourceType { get; set; }
}
