using System.Linq;
using System.Xml.Serialization;
using Amplitude.Unity.Framework;
using Amplitude.Unity.Simulation;

/// <summary>
/// A quest effect that adds descriptors to its targets while it lasts.
/// </summary>
public class QuestEffectAddDescriptorsDefinition : QuestEffectDefinition {
	[XmlElement("Descriptor")]
	public string[] DescriptorNames { get; set; }

	public SimulationDescriptor[] Descriptors {
		get {
			IDatabase<SimulationDescriptor> database = Databases.GetDatabase<SimulationDescriptor>();
			return (this.DescriptorNames ?? new string[0]).Select(name => database.GetValue(name)).Where(descriptor => descriptor != null).ToArray();
		}
	}
}
