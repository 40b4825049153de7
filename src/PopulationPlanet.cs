/*
 * Stores a planet's population of one affinity as the base value of the Count property, which
 * AddPopulation and RemovePopulation shift by a delta. Its simulation name joins the planet guid
 * and the population definition name. The constructor binds it to the planet unless doBind is
 * false. Its aspirations come from the empire's population of the same affinity when the planet
 * has an empire and that population exists; otherwise they come from the base class.
 */
using System.Collections.Generic;
using Amplitude;

/// <summary>
/// The population of one affinity on a colonized planet, which holds its count. It holds the
/// aspirations that its empire's population of the same affinity has.
/// </summary>
public class PopulationPlanet : Population {
	public static readonly StaticString SimulationClass = "ClassPopulationPlanet";

	public PopulationPlanet(ColonizedPlanet colonizedPlanet, PopulationDefinition populationDefinition, bool doBind = true) : base("PopulationPlanet#" + colonizedPlanet.GUID + "#" + populationDefinition.Name, populationDefinition) {
		this.ColonizedPlanet = colonizedPlanet;
		if (doBind) {
			this.Bind(colonizedPlanet, true);
		}
	}

	protected PopulationPlanet() {
	}

	public ColonizedPlanet ColonizedPlanet { get; private set; }

	public override int Count {
		get { return (int)this.GetPropertyBaseValue(SimulationProperties.Population.Count); }
	}

	public override StaticString DefaultSimulationClass {
		get { return PopulationPlanet.SimulationClass; }
	}

	public override void Load(ColonizedPlanet colonizedPlanet) {
		base.Load(colonizedPlanet);
		this.ColonizedPlanet = colonizedPlanet;
	}

	public void AddPopulation(int count) {
		// For example, a count of 4 and AddPopulation(2) set the base Count to 6; Count's int cast
		// truncates any fraction.
		this.SetPropertyBaseValue(SimulationProperties.Population.Count, this.Count + count);
	}

	public void RemovePopulation(int count) {
		this.SetPropertyBaseValue(SimulationProperties.Population.Count, this.Count - count);
	}

	protected override IList<PopulationAspirationDefinition> GetAppliedAspirations() {
		Empire empire = this.ColonizedPlanet.Empire;
		// Without an empire, no empire population is looked up, and the base aspirations apply.
		Population populationEmpire = empire != null ? empire.GetAgency<DepartmentOfTheInterior>().GetPopulationByAffinity(this.Affinity) : null;
		return populationEmpire != null ? populationEmpire.ActiveAspirations : base.GetAppliedAspirations();
	}
}
