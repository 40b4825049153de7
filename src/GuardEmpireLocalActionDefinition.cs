using System.Linq;
using System.Xml.Serialization;
using Amplitude.Unity.Framework;
using Amplitude.Unity.Simulation;

/// <summary>
/// The definition of an empire's guard on a game node: the descriptors that the star systems it
/// protects, or blockades, get.
/// </summary>
public class GuardEmpireLocalActionDefinition : EmpireLocalActionDefinition {
	[XmlElement("ProtectDescriptor")]
	public string[] ProtectDescriptorNames { get; set; }

	[XmlElement("BlockadeDescriptor")]
	public string[] BlockadeDescriptorNames { get; set; }

	[XmlIgnore]
	public SimulationDescriptor[] ProtectDescriptors {
		get { return GuardEmpireLocalActionDefinition.GetDescriptors(this.ProtectDescriptorNames); }
	}

	[XmlIgnore]
	public SimulationDescriptor[] BlockadeDescriptors {
		get { return GuardEmpireLocalActionDefinition.GetDescriptors(this.BlockadeDescriptorNames); }
	}

	private static SimulationDescriptor[] GetDescriptors(string[] names) {
		IDatabase<SimulationDescriptor> database = Databases.GetDatabase<SimulationDescriptor>();
		return names.Select(name => database.GetValue(name)).ToArray();
	}
}
