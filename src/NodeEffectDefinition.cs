using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Amplitude.Unity.Framework;
using Amplitude.Unity.Simulation;

/// <summary>
/// An effect on a node of the galaxy: the descriptors that it gives there, by their names.
/// </summary>
public class NodeEffectDefinition : DatatableElement {
	[XmlElement("Descriptor")]
	public string[] DescriptorNames { get; set; }

	public IEnumerable<SimulationDescriptor> GetDescriptors() {
		IDatabase<SimulationDescriptor> database = Databases.GetDatabase<SimulationDescriptor>();
		return (this.DescriptorNames ?? new string[0]).Select(name => database.GetValue(name));
	}
}
