using System.Xml.Serialization;
using Amplitude;
using Amplitude.Unity.Framework;
using Amplitude.Unity.Simulation;

/// <summary>
/// An aspiration of a population, from the aspiration datatable: of a type, for a simulation class
/// of population (or any), with the descriptor that the population holds while it is active.
/// </summary>
public class PopulationAspirationDefinition : DatatableElement {
	public enum AspirationType {
		Desire,
	}

	[XmlAttribute("Type")]
	public AspirationType Type { get; set; }

	[XmlAttribute("SimulationClass")]
	public string SimulationClass { get; set; }

	[XmlAttribute("Descriptor")]
	public string DescriptorName { get; set; }

	public SimulationDescriptor Descriptor {
		get { return string.IsNullOrEmpty(this.DescriptorName) ? null : Databases.GetDatabase<SimulationDescriptor>().GetValue(this.DescriptorName); }
	}
}
