using System.Collections.Generic;
using System.Xml.Serialization;
using Amplitude.Unity.Framework;

/// <summary>
/// A module of the module datatable that a ship's slot can hold: its category, its costs, and its
/// descriptors, by name, in the categories of effects that the GUI shows.
/// </summary>
public class ModuleDefinition : DatatableElement, IConstructible {
	[XmlAttribute]
	public ModuleCategory Category { get; set; }

	[XmlElement("Cost")]
	public EntityActionCost[] Costs { get; set; }

	[XmlElement("Descriptor")]
	public List<DescriptorEffectProviderWithCategory> CategorizedSimulationDescriptorsToDisplay { get; set; }

	public class DescriptorEffectProviderWithCategory {
		[XmlAttribute("Name")]
		public string DescriptorName { get; set; }

		[XmlAttribute]
		public string Category { get; set; }
	}
}
