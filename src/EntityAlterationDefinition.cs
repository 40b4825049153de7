using System.Xml.Serialization;
using Amplitude.Unity.Framework;
using Amplitude.Unity.Simulation;

/// <summary>
/// An alteration of an entity while an action holds it: a descriptor that the entity takes, and
/// loses when the alteration is removed; the entity is refreshed when told so.
/// </summary>
public class EntityAlterationDefinition {
	[XmlAttribute("Descriptor")]
	public string DescriptorName { get; set; }

	public void ApplyAlteration(SimulationObjectWrapper entity, bool refresh) {
		entity.AddDescriptor(Databases.GetDatabase<SimulationDescriptor>().GetValue(this.DescriptorName), false);
		if (refresh) {
			entity.Refresh(false);
		}
	}

	public void RemoveAlteration(SimulationObjectWrapper entity, bool refresh) {
		entity.RemoveDescriptor(Databases.GetDatabase<SimulationDescriptor>().GetValue(this.DescriptorName));
		if (refresh) {
			entity.Refresh(false);
		}
	}
}
