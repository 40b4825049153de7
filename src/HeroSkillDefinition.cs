using System.Xml.Serialization;
using Amplitude.Unity.Framework;

/// <summary>
/// A skill of the hero skill datatable: its levels, each with the descriptors, by name, that it
/// gives the hero, the senate, the hero's ships and the system that the hero governs.
/// </summary>
public class HeroSkillDefinition : DatatableElement {
	[XmlElement("SkillLevel")]
	public HeroSkillLevelDefinition[] SkillLevels { get; set; }

	public class HeroSkillLevelDefinition {
		[XmlElement("HeroDescriptor")]
		public string[] HeroDescriptors { get; set; }

		[XmlElement("SenateDescriptor")]
		public string[] SenateDescriptors { get; set; }

		[XmlElement("ShipDescriptor")]
		public string[] ShipDescriptors { get; set; }

		[XmlElement("SystemDescriptor")]
		public string[] SystemDescriptors { get; set; }
	}
}
