using System.Collections.Generic;
using System.Linq;
using Amplitude;
using System.Collections.ObjectModel;
using System.ComponentModel;
using Amplitude.Unity.Framework;
using UnityEngine;

/// <summary>
/// The department that holds an empire's fleets.
/// It also holds the probes that they launch, as entities of the game, and counts the battle plans
/// that the empire played against each other empire (the latest first).
/// </summary>
public class DepartmentOfDefense : Agency {
	private readonly List<Fleet> fleets = new List<Fleet>();
	private readonly List<Probe> probes = new List<Probe>();
	private readonly List<PlaySelectionCounter> playSelections = new List<PlaySelectionCounter>();

	public DepartmentOfDefense(Empire empire) : base(empire) {
		this.Fleets = this.fleets.AsReadOnly();
		this.Probes = this.probes.AsReadOnly();
	}

	public ReadOnlyCollection<Fleet> Fleets { get; private set; }

	public ReadOnlyCollection<Probe> Probes { get; private set; }

	public float PlaySelectionsCountOverall {
		get { return this.playSelections.Sum(counter => counter.Count); }
	}

	public event CollectionChangeEventHandler FleetsCollectionChange;

	public void AddFleet(Fleet fleet) {
		this.fleets.Add(fleet);
		this.OnFleetsCollectionChange(CollectionChangeAction.Add, fleet);
	}

	/// <summary>The empire's fleet leaves its node for the order's star system.</summary>
	public bool Execute(OrderMoveFleet order) {
		if (!this.fleets.Contains(order.Fleet)) {
			return false;
		}
		order.Fleet.DockAt(order.StarSystem);
		return true;
	}

	/// <summary>
	/// A new fleet at the order's star system, an entity of the game, with the ships of the designs
	/// that the order names; a design that the game does not hold refuses the order.
	/// </summary>
	public bool Execute(OrderCreateFleetFromShipDesignName order) {
		StarSystemNode node = Game.GetGame().Galaxy.GetGameNode(order.NodePosition) as StarSystemNode;
		IEnumerable<StaticString> designs = Services.GetService<IShipDesignRepositoryService>().GetValues().Select(design => design.Name);
		if (node == null || order.ShipDesignCounts.Keys.Except(designs).Any()) {
			return false;
		}
		IGameEntityRepositoryService repository = Services.GetService<IGameEntityRepositoryService>();
		GameEntityGUID guid = repository.GenerateGUID();
		Fleet fleet = new Fleet("Fleet" + guid, this.Empire, node);
		fleet.GUID = guid;
		repository.Register(fleet);
		this.AddFleet(fleet);
		foreach (KeyValuePair<StaticString, int> designCount in order.ShipDesignCounts) {
			for (int count = 0; count < designCount.Value; count++) {
				Ship ship = new Ship(repository.GenerateGUID(), designCount.Key);
				repository.Register(ship);
				fleet.AddShip(ship);
			}
		}
		return true;
	}

	/// <summary>The fleet is gone: it leaves its node, and is no longer an entity of the game.</summary>
	public void RemoveFleet(Fleet fleet) {
		this.fleets.Remove(fleet);
		fleet.StarSystemNode.Undock(fleet);
		fleet.Dispose();
		Services.GetService<IGameEntityRepositoryService>().Unregister(fleet);
		this.OnFleetsCollectionChange(CollectionChangeAction.Remove, fleet);
	}

	private void OnFleetsCollectionChange(CollectionChangeAction action, Fleet fleet) {
		if (this.FleetsCollectionChange != null) {
			this.FleetsCollectionChange(this, new CollectionChangeEventArgs(action, fleet));
		}
	}

	public void AddPlaySelection(StaticString playName, int opposingEmpireIndex) {
		PlaySelectionCounter counter = this.playSelections.FirstOrDefault(candidate => candidate.PlayName == playName && candidate.OpposingEmpireIndex == opposingEmpireIndex) ?? new PlaySelectionCounter(playName, opposingEmpireIndex);
		this.playSelections.Remove(counter);
		this.playSelections.Insert(0, counter);
		counter.Count++;
	}

	public List<PlaySelectionCounter> GetPlaySelectionsDataAgainstEmpire(int opposingEmpireIndex) {
		return this.playSelections.Where(counter => counter.OpposingEmpireIndex == opposingEmpireIndex).ToList();
	}

	public float GetPlaySelectionsCount(StaticString playName) {
		return this.playSelections.Where(counter => counter.PlayName == playName).Sum(counter => counter.Count);
	}

	public float GetPlaySelectionsCountAgainstEmpire(StaticString playName, int opposingEmpireIndex) {
		return this.GetPlaySelectionsDataAgainstEmpire(opposingEmpireIndex).Where(counter => counter.PlayName == playName).Sum(counter => counter.Count);
	}

	public float GetPlaySelectionsCountOverallAgainstEmpire(int opposingEmpireIndex) {
		return this.GetPlaySelectionsDataAgainstEmpire(opposingEmpireIndex).Sum(counter => counter.Count);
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

	/// <summary>How many times the empire played a plan against another empire.</summary>
	public class PlaySelectionCounter {
		public PlaySelectionCounter(StaticString playName, int opposingEmpireIndex) {
			this.PlayName = playName;
			this.OpposingEmpireIndex = opposingEmpireIndex;
		}

		public StaticString PlayName { get; private set; }

		public int OpposingEmpireIndex { get; private set; }

		public int Count { get; set; }
	}
}
