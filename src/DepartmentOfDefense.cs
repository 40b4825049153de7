using System.Collections.Generic;
using System.Collections.ObjectModel;
using Amplitude.Unity.Framework;
using UnityEngine;

/// <summary>
/// The department that holds an empire's fleets.
/// It also holds the probes that they launch, as entities of the game.
/// </summary>
public class DepartmentOfDefense : Agency {
	private readonly List<Fleet> fleets = new List<Fleet>();
	private readonly List<Probe> probes = new List<Probe>();

	public DepartmentOfDefense(Empire empire) : base(empire) {
		this.Fleets = this.fleets.AsReadOnly();
		this.Probes = this.probes.AsReadOnly();
	}

	public ReadOnlyCollection<Fleet> Fleets { get; private set; }

	public ReadOnlyCollection<Probe> Probes { get; private set; }

	public void AddFleet(Fleet fleet) {
		this.fleets.Add(fleet);
	}

	public Probe CreateProbe(GameEntityGUID guid, Vector3 galaxyPosition) {
		Probe probe = new Probe(guid, this.Empire, galaxyPosition);
		this.probes.Add(probe);
		Services.GetService<IGameEntityRepositoryService>().Register(probe);
		return probe;
	}

	public void RemoveProbe(Probe probe) {
		this.probes.Remove(probe);
		Services.GetService<IGameEntityRepositoryService>().Unregister(probe);
	}
}
