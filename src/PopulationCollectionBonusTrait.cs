using System.Linq;
using System.Xml.Serialization;
using Amplitude.Unity.Framework;
using Amplitude.Unity.Simulation;

/// <summary>
/// The collection bonuses of a population: the descriptors that an empire gets once it holds a
/// number of that population.
/// </summary>
public static class PopulationCollectionBonusTrait {
	public class Item {
		[XmlAttribute("Threshold")]
		public int Threshold { get; set; }

		[XmlElement("Descriptor")]
		public string[] DescriptorNames { get; set; }

		public SimulationDescriptor[] Descriptors {
			get {
				IDatabase<SimulationDescriptor> database = Databases.GetDatabase<SimulationDescriptor>();
				return (this.DescriptorNames ?? new string[0]).Select(name => database.GetValue(name)).Where(descriptor => descriptor != null).ToArray();
			}
		}
	}
}
