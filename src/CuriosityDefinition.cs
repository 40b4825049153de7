using System.Xml.Serialization;
using Amplitude;
using Amplitude.Unity.Framework;

/// <summary>
/// A kind of curiosity, from the curiosity datatable, with the type under which it is displayed.
/// </summary>
public class CuriosityDefinition : DatatableElement {
	[XmlIgnore]
	public StaticString DisplayedType { get; set; }

	[XmlAttribute("DisplayedType")]
	public string XmlSerializableDisplayedType {
		get { return (string)this.DisplayedType; }
		set { this.DisplayedType = value; }
	}
}
