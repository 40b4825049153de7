using System.Xml.Serialization;
using Amplitude.Unity.Framework;
using Amplitude.Unity.Simulation;

/// <summary>
/// A terraformation, from its datatable: the planet type descriptor that it puts in the place of
/// the planet's one.
/// </summary>
public class PlanetTerraformationDefinition : DatatableElement {
	[XmlAttribute("PlanetType")]
	public string PlanetTypeDescriptorName { get; set; }

	public void Apply(SimulationObjectWrapper planet) {
		SimulationDescriptor descriptor;
		if (Databases.GetDatabase<SimulationDescriptor>().TryGetValue(this.PlanetTypeDescriptorName, out descriptor)) {
			planet.SwapDescriptor(descriptor);
			planet.Refresh(false);
		}
	}
}
