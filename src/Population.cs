using System;
using System.Collections.Generic;
using System.Linq;
using Amplitude;
using Amplitude.Serialization;
using Amplitude.Unity.Framework;
using Amplitude.Unity.Game;
using Amplitude.Unity.Simulation;

/// <summary>
/// A population of one affinity, at the level of an empire, a star system or a planet. Its
/// simulation object is of its level's class and is a child of the object it belongs to. It holds
/// the descriptors of its active aspirations.
/// </summary>
public abstract class Population : SimulationObjectWrapper {
	private readonly List<PopulationAspirationDefinition> activeAspirations = new List<PopulationAspirationDefinition>();
	private readonly List<SimulationDescriptor> aspirationDescriptors = new List<SimulationDescriptor>();
	private SimulationObjectWrapper owner;
	private Faction faction;

	protected Population(StaticString name, PopulationDefinition populationDefinition) : base(name) {
		this.SetDefinition(populationDefinition);
		SimulationDescriptor classDescriptor;
		if (Databases.GetDatabase<SimulationDescriptor>().TryGetValue(this.DefaultSimulationClass, out classDescriptor)) {
			this.AddDescriptor(classDescriptor, false);
		}
	}

	protected Population() {
	}

	public StaticString Affinity { get; private set; }

	public StaticString AffinityName {
		get { return this.Affinity; }
	}

	public PopulationDefinition PopulationDefinition { get; private set; }

	public abstract int Count { get; }

	public abstract StaticString DefaultSimulationClass { get; }

	public bool IsMajorPopulation { get; private set; }

	public bool IsAssimilated { get; private set; }

	/// <summary>
	/// Whether the population is the major population of a faction whose affinity is another
	/// population's: a faction made of its own choice of population.
	/// </summary>
	public bool IsCustomAffinity { get; private set; }

	public bool ShouldGrow {
		get { return this.PopulationDefinition != null && !this.PopulationDefinition.NoGrowth; }
	}

	public bool CanBeBoosted {
		get { return this.PopulationDefinition != null && this.PopulationDefinition.Luxury != null; }
	}

	public IList<PopulationAspirationDefinition> ActiveAspirations {
		get { return this.activeAspirations.AsReadOnly(); }
	}

	public void Bind(SimulationObjectWrapper owner, bool addAsChild = true) {
		this.Unbind();
		this.owner = owner;
		if (addAsChild) {
			owner.AddChild(this);
		}
	}

	public void Unbind() {
		if (this.owner != null) {
			this.owner.RemoveChild(this);
			this.owner = null;
		}
	}

	/// <summary>Finds its definition again after the population was read from a save.</summary>
	public virtual void Load(ColonizedPlanet colonizedPlanet) {
		PopulationDefinition populationDefinition;
		if (Databases.GetDatabase<PopulationDefinition>().TryGetValue(this.Affinity, out populationDefinition)) {
			this.SetDefinition(populationDefinition);
		}
	}

	public void SetAsMajorPopulation(bool isMajorPopulation, Faction faction) {
		this.IsMajorPopulation = isMajorPopulation;
		this.faction = faction;
	}

	public void RefreshAssimilation(Empire empire) {
		this.IsAssimilated = empire.Faction != null && empire.Faction.IsOneOfStartingPopulation(this.Affinity);
	}

	public void CheckForCustomAffinity() {
		FactionTrait factionAffinity = this.faction != null ? this.faction.Affinity : null;
		this.IsCustomAffinity = this.IsMajorPopulation && factionAffinity != null && !string.IsNullOrEmpty(factionAffinity.Affinity) && factionAffinity.Affinity != (string)this.Affinity;
	}

	/// <summary>
	/// A guardian population takes the peace or war descriptor that fits its empire, once the
	/// guardians service has its descriptors, when the game has loaded.
	/// </summary>
	public void CheckForGuardianStatus(Empire empire) {
		if (this.Affinity != GuardiansManager.GuardianAffinityName && this.Affinity != GuardiansManager.SuperGuardianAffinityName) {
			return;
		}
		IGameService gameService = Services.GetService<IGameService>();
		if (gameService != null && gameService.Game == null) {
			EventHandler<GameChangeEventArgs> onGameLoaded = null;
			onGameLoaded = (sender, e) => {
				if (e.Action == GameChangeAction.Load) {
					gameService.GameChange -= onGameLoaded;
					this.CheckForGuardianStatus(empire);
				}
			};
			gameService.GameChange += onGameLoaded;
			return;
		}
		IGuardiansService guardiansService = Services.GetService<IGuardiansService>();
		MajorEmpire majorEmpire = empire as MajorEmpire;
		if (guardiansService != null && majorEmpire != null && !this.disposed) {
			guardiansService.UpdatePopulationDiplomacyDescriptor(this, guardiansService.IsAtWarWithGuardians(majorEmpire));
		}
	}

	public void ActivateAspiration(PopulationAspirationDefinition aspiration) {
		if (!this.activeAspirations.Contains(aspiration)) {
			this.activeAspirations.Add(aspiration);
		}
	}

	public void CancelActiveAspirationsByType(PopulationAspirationDefinition.AspirationType type) {
		this.activeAspirations.RemoveAll(aspiration => aspiration.Type == type);
		this.RefreshActiveAspirations();
	}

	/// <summary>
	/// Holds the descriptors of the aspirations that apply to it, and of those alone.
	/// </summary>
	public void RefreshActiveAspirations() {
		foreach (SimulationDescriptor descriptor in this.aspirationDescriptors) {
			this.RemoveDescriptor(descriptor);
		}
		this.aspirationDescriptors.Clear();
		foreach (PopulationAspirationDefinition aspiration in this.GetAppliedAspirations()) {
			SimulationDescriptor descriptor = aspiration.Descriptor;
			if (descriptor != null) {
				this.AddDescriptor(descriptor, false);
				this.aspirationDescriptors.Add(descriptor);
			}
		}
	}

	/// <summary>Draws one of the aspirations that it does not have yet, or null.</summary>
	public PopulationAspirationDefinition PickAvailableAspirationFromEnumerable(IEnumerable<PopulationAspirationDefinition> aspirations) {
		IList<PopulationAspirationDefinition> applied = this.GetAppliedAspirations();
		PopulationAspirationDefinition[] available = aspirations.Where(aspiration => !applied.Contains(aspiration)).ToArray();
		return available.Length > 0 ? available[UnityEngine.Random.Range(0, available.Length)] : null;
	}

	public override void SerializeAttributes(IAttributesSerializer serializer, IVersionProvider versionProvider) {
		base.SerializeAttributes(serializer, versionProvider);
		this.Affinity = serializer.SerializeAttribute<StaticString>("Affinity", this.Affinity);
	}

	public override string ToString() {
		return string.Format("{0} {1}", this.Count, this.Affinity);
	}

	/// <summary>The aspirations whose descriptors it holds: its own active ones by default.</summary>
	protected virtual IList<PopulationAspirationDefinition> GetAppliedAspirations() {
		return this.activeAspirations;
	}

	protected override void Dispose(bool disposing) {
		this.Unbind();
		base.Dispose(disposing);
	}

	private void SetDefinition(PopulationDefinition populationDefinition) {
		this.PopulationDefinition = populationDefinition;
		this.Affinity = populationDefinition.Name;
	}
}
