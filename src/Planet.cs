using System;
using System.Collections.Generic;
using System.Linq;
using Amplitude;
using Amplitude.Unity.Framework;
using Amplitude.Unity.Simulation;

/// <summary>
/// A planet of a star system, at its orbit, with its resource deposits; its simulation object holds
/// its properties. A colonized planet of an empire stands on it while it is colonized.
/// Its types are the names of its descriptors of the types PlanetType and PlanetGameplayType.
/// </summary>
public class Planet : SimulationObjectWrapper, IGameEntity {
	public Planet(StaticString name, int orbit) : base(name) {
		this.Name = name;
		this.Orbit = orbit;
		this.ResourceDeposits = new List<ResourceDeposit>();
		this.Curiosities = new List<Curiosity>();
	}

	public event EventHandler<PlanetTerraformationEventArgs> OnTerraformed;

	public StaticString Name { get; private set; }

	public int Orbit { get; private set; }

	public string LocalizedName {
		get { return this.Name; }
	}

	public List<ResourceDeposit> ResourceDeposits { get; private set; }

	public ColonizedPlanet ColonizedPlanet { get; private set; }

	public List<Curiosity> Curiosities { get; private set; }

	public GameEntityGUID GUID { get; internal set; }

	public StarSystemNode StarSystemNode { get; internal set; }

	public StaticString Type {
		get { return this.GetDescriptorNameOfType("PlanetType"); }
	}

	public StaticString GameplayType {
		get { return this.GetDescriptorNameOfType("PlanetGameplayType"); }
	}

	public bool IsDestroyed { get; private set; }

	/// <summary>
	/// The planet leaves the star system that its empire colonized: its populations go, then the
	/// planet is decolonized and its colonized planet goes from the system and the game.
	/// </summary>
	public void Decolonize() {
		ColonizedPlanet colonizedPlanet = this.ColonizedPlanet;
		ColonizedStarSystem colonizedStarSystem = colonizedPlanet.ColonizedStarSystem;
		foreach (Population population in colonizedPlanet.PopulationsByAffinity.Values.ToArray()) {
			colonizedStarSystem.Empire.GetAgency<DepartmentOfTheInterior>().TransferPopulationOnStarSystem(colonizedStarSystem, population.Affinity, -population.Count, colonizedPlanet, true);
		}
		colonizedPlanet.Decolonize();
		colonizedStarSystem.PlanetsColonized.Remove(colonizedPlanet);
		Services.GetService<IGameEntityRepositoryService>().Unregister(colonizedPlanet);
		colonizedPlanet.Unbind();
		colonizedPlanet.Dispose();
		colonizedStarSystem.Empire.Refresh(false);
	}

	public void OnDestructionApplied() {
		this.IsDestroyed = true;
	}

	public void SetColonizedPlanet(ColonizedPlanet colonizedPlanet) {
		this.ColonizedPlanet = colonizedPlanet;
	}

	private StaticString GetDescriptorNameOfType(StaticString descriptorType) {
		SimulationDescriptor descriptor = this.GetSimulationDescriptors().FirstOrDefault(candidate => candidate.Type == descriptorType);
		return descriptor != null ? descriptor.Name : StaticString.Empty;
	}

	public override string ToString() {
		return this.Name;
	}
}
