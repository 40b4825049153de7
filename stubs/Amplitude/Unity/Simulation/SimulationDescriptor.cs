// Stand-in for the framework's SimulationDescriptor: an element of the descriptor datatable, of a
// type, whose modifiers (each a single modifier) change the properties of the objects that it
// reaches.
using System.Xml.Serialization;
using Amplitude.Unity.Framework;
using Amplitude.Unity.Simulation.SimulationModifierDescriptors;

namespace Amplitude.Unity.Simulation {
	public class SimulationDescriptor : DatatableElement {
		[XmlAttribute("Type")]
		public string XmlSerializableType {
			get { return this.Type; }
			set { this.Type = value; }
		}

		[XmlIgnore]
		public StaticString Type { get; set; }

		[XmlElement("Modifier", typeof(SingleSimulationModifierDescriptor))]
		public SimulationModifierDescriptor[] SimulationModifierDescriptors { get; set; }
	}
}
