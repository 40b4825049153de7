using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Amplitude;
using Amplitude.Unity.Framework;

/// <summary>
/// A population, from the population datatable, named after its affinity: whether it moves and
/// grows, the luxury that boosts it, its collection bonuses and the desires it may have.
/// </summary>
public class PopulationDefinition : DatatableElement {
	private PopulationCollectionBonusTrait.Item[] collectionBonuses;

	[XmlAttribute("IsUnmovable")]
	public bool IsUnmovable { get; set; }

	[XmlAttribute("NoGrowth")]
	public bool NoGrowth { get; set; }

	[XmlAttribute("IsParasite")]
	public bool IsParasite { get; set; }

	[XmlAttribute("Luxury")]
	public string XmlSerializableLuxury { get; set; }

	[XmlIgnore]
	public StaticString Luxury {
		get { return string.IsNullOrEmpty(this.XmlSerializableLuxury) ? null : (StaticString)this.XmlSerializableLuxury; }
	}

	[XmlElement("CollectionBonus")]
	public PopulationCollectionBonusTrait.Item[] CollectionBonuses {
		get { return this.collectionBonuses ?? new PopulationCollectionBonusTrait.Item[0]; }
		set { this.collectionBonuses = value; }
	}

	[XmlElement("Desire")]
	public string[] DesireNames { get; set; }

	/// <summary>
	/// The desires of the population that apply to a simulation class, or null when it has none.
	/// </summary>
	public IEnumerable<PopulationAspirationDefinition> GetPopulationDesiresForClass(StaticString simulationClass) {
		IDatabase<PopulationAspirationDefinition> database = Databases.GetDatabase<PopulationAspirationDefinition>();
		if (this.DesireNames == null) {
			return null;
		}
		PopulationAspirationDefinition[] desires = this.DesireNames.Select(name => database.GetValue(name))
			.Where(desire => desire != null && desire.Type == PopulationAspirationDefinition.AspirationType.Desire && (string.IsNullOrEmpty(desire.SimulationClass) || desire.SimulationClass == simulationClass))
			.ToArray();
		return desires.Length > 0 ? desires : null;
	}
}
