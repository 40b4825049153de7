using System.Linq;
using System.Xml.Serialization;
using Amplitude;
using Amplitude.Unity.Framework;

/// <summary>
/// A faction, from the faction datatable: the trait of its affinity, and its traits. The traits that name a
/// population affinity give the faction's starting populations; the first of them is its major
/// population.
/// </summary>
public class Faction : DatatableElement {
	[XmlAttribute("Affinity")]
	public string AffinityName { get; set; }

	[XmlElement("Trait")]
	public string[] TraitNames { get; set; }

	public FactionTrait[] Traits {
		get {
			IDatabase<FactionTrait> database = Databases.GetDatabase<FactionTrait>(false);
			return (this.TraitNames ?? new string[0]).Select(name => database != null ? database.GetValue(name) : null).Where(trait => trait != null).ToArray();
		}
	}

	/// <summary>The trait of the faction's affinity.</summary>
	public FactionTrait Affinity {
		get { return Databases.GetDatabase<FactionTrait>().GetValue(this.AffinityName); }
	}

	public FactionTrait MajorPopulationAffinity {
		get { return this.Traits.FirstOrDefault(trait => !string.IsNullOrEmpty(trait.Affinity)); }
	}

	public PopulationDefinition FindMajorPopulation() {
		return Databases.GetDatabase<PopulationDefinition>().GetValue(this.MajorPopulationAffinity.Affinity);
	}

	public bool HasTrait(StaticString traitName) {
		return this.TraitNames != null && this.TraitNames.Contains((string)traitName);
	}

	public bool IsOneOfStartingPopulation(StaticString affinity) {
		return this.Traits.Any(trait => trait.Affinity == (string)affinity);
	}

	public override string ToString() {
		return this.Name;
	}
}
