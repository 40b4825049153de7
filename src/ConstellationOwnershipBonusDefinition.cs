using System.Xml.Serialization;
using Amplitude.Unity.Framework;
using Amplitude.Unity.Simulation;

/// <summary>
/// A bonus of the constellation ownership datatable: the descriptor that the empires holding a
/// constellation of this bonus hold.
/// </summary>
public class ConstellationOwnershipBonusDefinition : DatatableElement {
	[XmlAttribute("Descriptor")]
	public string DescriptorName { get; set; }

	public SimulationDescriptor Descriptor {
		get { return Databases.GetDatabase<SimulationDescriptor>().GetValue(this.DescriptorName); }
	}
}
