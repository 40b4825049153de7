using System;
using System.Collections.Generic;
using System.Linq;
using Amplitude;
using Amplitude.Serialization;
using Amplitude.Unity.Event;
using Amplitude.Unity.Framework;
using Amplitude.Unity.Simulation;

/// <summary>
/// An empire's hold on a star system: an outpost or a colony, with its colonized planets and its
/// populations by affinity. Its growth stock lies between the growth limits of its population count
/// and of the next; the stock grows by the system's net growth each turn and, once it reaches the
/// upper limit, the population grows by one (or the outpost becomes a colony). It is saved with its
/// colonized planets.
/// </summary>
public class ColonizedStarSystem : SimulationObjectWrapper, IGameEntity {
	public static readonly StaticString ClassColonizedStarSystem = "ClassColonizedStarSystem";

	private readonly List<ColonizedPlanet> planetsColonized = new List<ColonizedPlanet>();
	private readonly Dictionary<StaticString, Population> populationsByAffinity = new Dictionary<StaticString, Population>();

	public ColonizedStarSystem(GameEntityGUID guid, Empire empire, StarSystemNode node, StarSystemState state) : base("ColonizedStarSystem#" + guid) {
		this.GUID = guid;
		this.Empire = empire;
		this.Node = node;
		this.State = state;
		this.AddDescriptor(Databases.GetDatabase<SimulationDescriptor>().GetValue(ColonizedStarSystem.ClassColonizedStarSystem), false);
	}

	/// <summary>A system read from a save, which its empire loads.</summary>
	protected ColonizedStarSystem() {
	}

	public event EventHandler<StarSystemStateChangedEventArgs> OnStarSystemStateChanged;

	public event PropertiesRefreshedEventHandler OnRebellionValueChanged;

	public GameEntityGUID GUID { get; private set; }

	public Empire Empire { get; private set; }

	public StarSystemNode Node { get; private set; }

	public StarSystemState State { get; private set; }

	public bool Destroyed { get; private set; }

	/// <summary>Whether the migrations of the system's populations are to be computed again.</summary>
	public bool IsMigrationDirty { get; private set; }

	public string LocalizedName {
		get { return this.Node.Name; }
	}

	public List<ColonizedPlanet> PlanetsColonized {
		get { return this.planetsColonized; }
	}

	public Dictionary<StaticString, Population> PopulationsByAffinity {
		get { return this.populationsByAffinity; }
	}

	/// <summary>The improvements built in the system.</summary>
	public List<StarSystemImprovement> StarSystemImprovements { get; } = new List<StarSystemImprovement>();

	public int PopulationCount {
		get { return this.planetsColonized.Sum(planet => planet.PopulationCount); }
	}

	public int MaxPopulation {
		get { return this.planetsColonized.Sum(planet => planet.MaxPopulation); }
	}

	public int PopulationTypesWhichShouldGrowCount {
		get { return this.populationsByAffinity.Values.Count(population => population.ShouldGrow); }
	}

	public bool CanMovePopulation {
		get { return this.State != StarSystemState.Lost; }
	}

	/// <summary>The rebellion of the system's empire, which its department of the interior moves.</summary>
	public float RebellionValue {
		get { return this.Empire.GetAgency<DepartmentOfTheInterior>().RebellionValue; }
	}

	/// <summary>The status of the highest threshold that the system's happiness reaches, if any.</summary>
	public HappinessStatusDefinition CurrentHappinessStatus {
		get {
			float happiness = this.GetPropertyValue(SimulationProperties.StarSystem.Happiness);
			return Databases.GetDatabase<HappinessStatusDefinition>().GetValues().Where(status => status.Threshold <= happiness).OrderByDescending(status => status.Threshold).FirstOrDefault();
		}
	}

	/// <summary>The system whither its population leaves, and in how many turns; none by default.</summary>
	public ColonizedStarSystem MigrationDestinationSystem { get; set; }

	public int TurnsBeforeMigrationDeparture { get; set; }

	public bool IsPopulationEmigrating {
		get { return this.MigrationDestinationSystem != null; }
	}

	/// <summary>The systems whence population comes to this one.</summary>
	public List<ColonizedStarSystem> MigrationSourceSystems { get; } = new List<ColonizedStarSystem>();

	public bool IsPopulationImmigrating {
		get { return this.MigrationSourceSystems.Count > 0; }
	}

	/// <summary>The outposts whither population leaves this system.</summary>
	public List<ColonizedStarSystem> OutpostMigrationDestinationSystems { get; } = new List<ColonizedStarSystem>();

	/// <summary>Its id, its state and its node, by the node's index among the galaxy's nodes.</summary>
	public override void SerializeAttributes(IAttributesSerializer serializer, IVersionProvider versionProvider) {
		base.SerializeAttributes(serializer, versionProvider);
		this.GUID = (GameEntityGUID)serializer.SerializeAttribute("GUID", (ulong)this.GUID);
		this.State = serializer.SerializeAttribute("State", this.State);
		int nodeIndex = serializer.SerializeAttribute("Node", this.Node != null ? this.Node.NodePosition.NodeIndex : -1);
		this.Node = (StarSystemNode)Services.GetService<IPositioningService>().GetGameNode(new NodePosition(nodeIndex));
	}

	/// <summary>Its simulation, then its colonized planets, each with its own save.</summary>
	public override void SerializeElements(IElementsSerializer serializer, IVersionProvider versionProvider) {
		base.SerializeElements(serializer, versionProvider);
		List<ColonizedPlanet> planets = serializer.SerializeElement("PlanetsColonized", this.planetsColonized);
		if (serializer.Mode == Serializer.SerializationMode.Read) {
			this.planetsColonized.AddRange(planets);
		}
	}

	/// <summary>
	/// A system read from a save is its empire's: its planets, entities of the game again, are bound
	/// to it and loaded, and it holds a population of each affinity that they hold.
	/// </summary>
	public void Load(Empire empire) {
		this.Empire = empire;
		foreach (ColonizedPlanet colonizedPlanet in this.planetsColonized) {
			Services.GetService<IGameEntityRepositoryService>().Register(colonizedPlanet);
			colonizedPlanet.Bind(this, true);
			colonizedPlanet.Load();
			foreach (StaticString affinity in colonizedPlanet.PopulationsByAffinity.Keys) {
				this.CreatePopulation(affinity);
			}
		}
	}

	public ColonizedPlanet ColonizePlanet(Planet planet) {
		ColonizedPlanet colonizedPlanet = new ColonizedPlanet(Services.GetService<IGameEntityRepositoryService>().GenerateGUID(), this, planet);
		this.planetsColonized.Add(colonizedPlanet);
		Services.GetService<IGameEntityRepositoryService>().Register(colonizedPlanet);
		colonizedPlanet.Bind(this, true);
		return colonizedPlanet;
	}

	public Population GetPopulationByAffinity(StaticString affinity) {
		Population population;
		this.populationsByAffinity.TryGetValue(affinity, out population);
		return population;
	}

	/// <summary>
	/// Adds population on a planet (the given one, or the one with the most room) and, if told so,
	/// what it cannot hold on the others; returns how many could not be added.
	/// </summary>
	public int AddPopulation(StaticString affinity, int count, ColonizedPlanet planet, bool addPopulationSurplusOnOtherPlanets, bool silent) {
		int remaining = count;
		IEnumerable<ColonizedPlanet> planets = planet != null ? new[] { planet } : this.planetsColonized.OrderByDescending(candidate => candidate.MaxPopulation - candidate.PopulationCount).Take(1);
		if (addPopulationSurplusOnOtherPlanets) {
			planets = planets.Concat(this.planetsColonized.Except(planets));
		}
		foreach (ColonizedPlanet target in planets.ToArray()) {
			if (remaining == 0) {
				break;
			}
			remaining = target.AddPopulation(affinity, remaining);
		}
		if (remaining != count) {
			this.CreatePopulation(affinity);
		}
		this.Refresh(silent);
		return remaining;
	}

	/// <summary>
	/// Removes population from a planet and, if told so, what is missing there from the others;
	/// returns how many could not be removed.
	/// </summary>
	public int RemovePopulation(StaticString affinity, int count, ColonizedPlanet planet, bool removePopulationSurplusFromOtherPlanets, bool ignoreInvincible, bool silent) {
		int remaining = count;
		IEnumerable<ColonizedPlanet> planets = planet != null ? new[] { planet } : new ColonizedPlanet[0];
		if (removePopulationSurplusFromOtherPlanets || planet == null) {
			planets = planets.Concat(this.planetsColonized.Except(planets));
		}
		foreach (ColonizedPlanet target in planets.ToArray()) {
			if (remaining == 0) {
				break;
			}
			remaining = target.RemovePopulation(affinity, remaining, ignoreInvincible);
		}
		Population population = this.GetPopulationByAffinity(affinity);
		if (population != null && population.Count == 0) {
			this.populationsByAffinity.Remove(affinity);
			population.Dispose();
		}
		this.Refresh(silent);
		return remaining;
	}

	public ColonizedPlanet GetBestPlanetToRemovePopulation(StaticString affinity) {
		return this.planetsColonized.OrderByDescending(planet => planet.GetPopulationCountByAffinity(affinity)).FirstOrDefault();
	}

	/// <summary>The growth limits of the current population count and of the next.</summary>
	public void GetGrowthLimits(out float lowerLimit, out float upperLimit) {
		lowerLimit = DepartmentOfTheInterior.ComputeGrowthLimit(this, this.PopulationCount, null);
		upperLimit = DepartmentOfTheInterior.ComputeGrowthLimit(this, this.PopulationCount + 1, null);
	}

	/// <summary>The stock can grow no further than the limit of the system's last population.</summary>
	public void UpdateMaximumPopulationGrowthStock() {
		this.SetPropertyBaseValue(SimulationProperties.StarSystem.MaximumSystemGrowthStock, DepartmentOfTheInterior.ComputeGrowthLimit(this, this.MaxPopulation, null));
	}

	public void ComputeGrowth() {
		float stock = this.GetPropertyBaseValue(SimulationProperties.StarSystem.SystemGrowthStock) + this.GetPropertyValue(SimulationProperties.StarSystem.NetSystemGrowth);
		float maximumStock = this.GetPropertyValue(SimulationProperties.StarSystem.MaximumSystemGrowthStock);
		if (maximumStock > 0f && stock > maximumStock) {
			stock = maximumStock;
		}
		this.SetPropertyBaseValue(SimulationProperties.StarSystem.SystemGrowthStock, stock);
		float lowerLimit;
		float upperLimit;
		this.GetGrowthLimits(out lowerLimit, out upperLimit);
		if (stock < upperLimit) {
			return;
		}
		if (this.State == StarSystemState.Outpost) {
			this.SetState(StarSystemState.Colony);
			return;
		}
		Population growing = this.GetPopulationsByGrowthScore().FirstOrDefault();
		if (growing != null) {
			this.AddPopulation(growing.Affinity, 1, null, true, false);
		}
	}

	/// <summary>
	/// The populations of the system that can grow, from the best growth score (that of their
	/// empire's population) to the worst: the first grows next.
	/// </summary>
	public IEnumerable<Population> GetPopulationsByGrowthScore() {
		DepartmentOfTheInterior departmentOfTheInterior = this.Empire.GetAgency<DepartmentOfTheInterior>();
		return this.populationsByAffinity.Values.Where(population => population.ShouldGrow)
			.OrderByDescending(population => (departmentOfTheInterior.GetPopulationByAffinity(population.Affinity) ?? population).GetPropertyValue(SimulationProperties.Population.GrowthScore));
	}

	/// <summary>The population that the system gives up first: the one of the worst growth score.</summary>
	public Population GetPopulationToRemoveFirst() {
		return this.GetPopulationsByGrowthScore().LastOrDefault();
	}

	public void NotifyRebellionValueChanged() {
		if (this.OnRebellionValueChanged != null) {
			this.OnRebellionValueChanged(this);
		}
	}

	/// <summary>
	/// A parasite population takes one unit of the largest other population of its planet each
	/// turn.
	/// </summary>
	public void ComputeParasite() {
		foreach (ColonizedPlanet planet in this.planetsColonized) {
			foreach (Population parasite in planet.PopulationsByAffinity.Values.Where(population => population.PopulationDefinition.IsParasite).ToArray()) {
				Population host = planet.PopulationsByAffinity.Values.Where(population => !population.PopulationDefinition.IsParasite && !population.PopulationDefinition.IsUnmovable)
					.OrderByDescending(population => population.Count).FirstOrDefault();
				if (host != null && planet.RemovePopulation(host.Affinity, 1, false) == 0) {
					planet.AddPopulation(parasite.Affinity, 1);
				}
			}
		}
		this.Refresh(false);
	}

	/// <summary>An outpost builds up its production stock until it becomes a colony.</summary>
	public void ComputeIndustryBasedOutpostProgress() {
		float stock = this.GetPropertyBaseValue(SimulationProperties.StarSystem.SystemProductionStock) + this.GetPropertyValue(SimulationProperties.StarSystem.NetSystemProduction);
		this.SetPropertyBaseValue(SimulationProperties.StarSystem.SystemProductionStock, stock);
		if (stock >= this.GetPropertyValue(SimulationProperties.StarSystem.OutpostToColonyProduction)) {
			this.SetState(StarSystemState.Colony);
		}
	}

	/// <summary>The political opposition counts the population that is not of the empire's major affinity.</summary>
	public void RefreshPoliticalOpposition(bool silent) {
		FactionTrait majorPopulationAffinity = this.Empire.Faction != null ? this.Empire.Faction.MajorPopulationAffinity : null;
		int opposition = this.populationsByAffinity.Values.Where(population => majorPopulationAffinity == null || population.Affinity != majorPopulationAffinity.Affinity).Sum(population => population.Count);
		this.SetPropertyBaseValue(SimulationProperties.StarSystem.PoliticalOpposition, opposition);
		this.Refresh(silent);
	}

	public void RefreshPopulationsAspirations() {
		foreach (Population population in this.populationsByAffinity.Values) {
			population.RefreshActiveAspirations();
		}
		foreach (ColonizedPlanet planet in this.planetsColonized) {
			planet.RefreshPopulationsAspirations();
		}
	}

	/// <summary>The population of the old affinity becomes of the new one, planet by planet.</summary>
	public void SwitchFaction(StaticString oldAffinity, StaticString newAffinity) {
		foreach (ColonizedPlanet planet in this.planetsColonized) {
			int count = planet.GetPopulationCountByAffinity(oldAffinity);
			if (count > 0) {
				planet.RemovePopulation(oldAffinity, count, true);
				planet.AddPopulation(newAffinity, count);
			}
		}
		Population oldPopulation = this.GetPopulationByAffinity(oldAffinity);
		if (oldPopulation != null) {
			this.populationsByAffinity.Remove(oldAffinity);
			oldPopulation.Dispose();
		}
		this.CreatePopulation(newAffinity);
		foreach (ColonizedPlanet planet in this.planetsColonized) {
			planet.RefreshPopulationMajority();
		}
		this.Refresh(false);
	}

	public void ClearPopulations(bool dispose) {
		if (dispose) {
			foreach (Population population in this.populationsByAffinity.Values) {
				population.Dispose();
			}
		}
		this.populationsByAffinity.Clear();
	}

	public void SetMigrationDirty() {
		this.IsMigrationDirty = true;
	}

	/// <summary>Its listeners learn of its new state; a state read back from a save (loaded) is no change in play, which an event would tell.</summary>
	public void SetState(StarSystemState state, bool loaded = false) {
		StarSystemState previousState = this.State;
		if (previousState == state) {
			return;
		}
		this.State = state;
		if (!loaded && previousState == StarSystemState.Outpost && state == StarSystemState.Colony) {
			Services.GetService<IEventService>().Notify(new EventOutpostToColony(this.Empire, this));
		}
		if (this.OnStarSystemStateChanged != null) {
			this.OnStarSystemStateChanged(this, new StarSystemStateChangedEventArgs(this, previousState, state));
		}
	}

	public override string ToString() {
		return string.Format("{0}'s {1} of {2}", this.Empire, this.State, this.Node);
	}

	protected override void Dispose(bool disposing) {
		if (!this.disposed) {
			this.Destroyed = true;
			this.ClearPopulations(disposing);
		}
		base.Dispose(disposing);
	}

	private void CreatePopulation(StaticString affinity) {
		PopulationDefinition populationDefinition;
		if (!this.populationsByAffinity.ContainsKey(affinity) && Databases.GetDatabase<PopulationDefinition>().TryGetValue(affinity, out populationDefinition)) {
			PopulationStarSystem population = new PopulationStarSystem(this, populationDefinition, true);
			this.populationsByAffinity.Add(affinity, population);
			population.CheckForGuardianStatus(this.Empire);
		}
	}
}
