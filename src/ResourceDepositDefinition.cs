using System.Xml.Serialization;
using Amplitude;
using Amplitude.Unity.Framework;
using Amplitude.Unity.Simulation;

/// <summary>
/// A kind of resource deposit, from its datatable, with the descriptor that the colonized planet
/// owning such a deposit holds.
/// </summary>
public class ResourceDepositDefinition : DatatableElement {
	public static readonly StaticString OwnershipDescriptorType = "DepositOwnership";

	[XmlAttribute("OwnershipDescriptor")]
	public string DepositOwnershipDescriptorName { get; set; }

	public SimulationDescriptor DepositOwnershipDescriptor {
		get { return Databases.GetDatabase<SimulationDescriptor>().GetValue(this.DepositOwnershipDescriptorName); }
	}
}
