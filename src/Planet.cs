using System;
using System.Collections.Generic;
using Amplitude;
using Amplitude.Unity.Simulation;

/// <summary>
/// A planet of a star system, at its orbit, with its resource deposits; its simulation object holds
/// its properties. A colonized planet of an empire stands on it while it is colonized.
/// </summary>
public class Planet : SimulationObjectWrapper {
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
		get { return (string)this.Name; }
	}

	public List<ResourceDeposit> ResourceDeposits { get; private set; }

	public ColonizedPlanet ColonizedPlanet { get; private set; }

	public List<Curiosity> Curiosities { get; private set; }

	public void SetColonizedPlanet(ColonizedPlanet colonizedPlanet) {
		this.ColonizedPlanet = colonizedPlanet;
	}

	public override string ToString() {
		return (string)this.Name;
	}
}
