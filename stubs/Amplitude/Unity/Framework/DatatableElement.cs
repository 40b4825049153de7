// Stand-in for the framework's DatatableElement: an element of a datatable, keyed by its Name
// attribute.
using System.Xml.Serialization;

namespace Amplitude.Unity.Framework {
	public abstract class DatatableElement {
		[XmlIgnore]
		public StaticString Name { get; set; }

		[XmlAttribute("Name")]
		public string XmlSerializableName {
			get { return this.Name; }
			set { this.Name = value; }
		}

		public virtual void PostDeserialization() {
		}
	}
}
