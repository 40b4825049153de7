using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Amplitude;
using Amplitude.Unity.Framework;
using Amplitude.Unity.Simulation;

/// <summary>
/// A battle plan, from the encounter play datatable: its family, the ranges of its three
/// flotillas, the descriptor that it gives its group, and the plan that it counters, against which
/// its group also gets its counter descriptor.
/// </summary>
public class EncounterPlayDefinition : DatatableElement {
	public static readonly StaticString DescriptorType = "EncounterPlay";

	[XmlAttribute("FamilyName")]
	public string FamilyName { get; set; }

	/// <summary>The ranges of the flotillas, separated by spaces (Long, Medium or Short).</summary>
	[XmlAttribute("FlotillaRanges")]
	public string FlotillaRanges { get; set; }

	[XmlAttribute("Descriptor")]
	public string DescriptorName { get; set; }

	[XmlAttribute("Counters")]
	public string CounteredPlayName { get; set; }

	[XmlAttribute("CounterDescriptor")]
	public string CounterDescriptorName { get; set; }

	public GuiShip.ShipEfficiencyRange GetFlotillaRange(int index) {
		return (GuiShip.ShipEfficiencyRange)Enum.Parse(typeof(GuiShip.ShipEfficiencyRange), this.FlotillaRanges.Split(' ')[index]);
	}

	/// <summary>The plan's descriptors against the enemy's plan (none: its own alone).</summary>
	public IEnumerable<SimulationDescriptor> GetEstimatedModifiersFromEnemyPlay(string enemyPlayName) {
		IDatabase<SimulationDescriptor> descriptors = Databases.GetDatabase<SimulationDescriptor>();
		yield return descriptors.GetValue(this.DescriptorName);
		if (enemyPlayName != null && enemyPlayName == this.CounteredPlayName) {
			yield return descriptors.GetValue(this.CounterDescriptorName);
		}
	}
}
