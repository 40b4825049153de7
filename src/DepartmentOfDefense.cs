using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Amplitude;
using System.Collections.ObjectModel;
using Amplitude.Serialization;
using Amplitude.Unity.Framework;
using UnityEngine;

/// <summary>
/// The department that holds an empire's fleets, the probes that they launch (as entities of the
/// game), its ship designs and its deck of battle plans, and counts the battle plans that the empire
/// played against each other empire (the latest first). It renames its fleets, disbands or scraps
/// their ships (a scrap gives back the costs of the ships' modules), refits them to their designs,
/// and edits its designs, through their orders. As each turn begins, the ships of its fleets docked
/// at a node that refills movement have their movement back. Its save holds its designs' modules
/// and its fleets.
/// </summary>
public class DepartmentOfDefense : Agency, ISerializable, IGameStateUpdatable<GameServerState_Turn_Main> {
	private readonly List<Fleet> fleets = new List<Fleet>();
	private readonly List<Probe> probes = new List<Probe>();
	private readonly List<PlaySelectionCounter> playSelections = new List<PlaySelectionCounter>();
	private readonly List<ShipDesign> shipDesigns = new List<ShipDesign>();
	private EncounterPlayDeck playDeck;

	public DepartmentOfDefense(Empire empire) : base(empire) {
		this.Fleets = this.fleets.AsReadOnly();
		this.Probes = this.probes.AsReadOnly();
	}

	public static readonly StaticString MilitaryGameplayUnlockDescriptorName = "TechnologyMilitaryGameplayUnlock";

	public event CollectionChangeEventHandler FleetsCollectionChange;

	public event CollectionChangeEventHandler ShipDesignsCollectionChange;

	public event EventHandler ShipsRetrofitted;

	public ReadOnlyCollection<Fleet> Fleets { get; private set; }

	public ReadOnlyCollection<ShipDesign> AvailableShipDesigns {
		get { return this.shipDesigns.AsReadOnly(); }
	}

	/// <summary>Whether the empire has the technology that opens its military screen.</summary>
	public bool MilitaryScreenGameplayUnlocked {
		get { return this.Empire.SimulationObject.Tags.Contains(DepartmentOfDefense.MilitaryGameplayUnlockDescriptorName); }
	}

	public EncounterPlayDeck PlayDeck {
		get { return this.playDeck ?? (this.playDeck = new EncounterPlayDeck()); }
	}

	/// <summary>The deck tells of its own changes.</summary>
	public EncounterPlayDeck PlayDeckController {
		get { return this.PlayDeck; }
	}

	public ReadOnlyCollection<Probe> Probes { get; private set; }

	public float PlaySelectionsCountOverall {
		get { return this.playSelections.Sum(counter => counter.Count); }
	}

	public void AddFleet(Fleet fleet) {
		this.fleets.Add(fleet);
		this.OnCollectionChange(this.FleetsCollectionChange, CollectionChangeAction.Add, fleet);
	}

	public void AddShipDesign(ShipDesign shipDesign) {
		shipDesign.Empire = this.Empire;
		this.shipDesigns.Add(shipDesign);
		this.OnCollectionChange(this.ShipDesignsCollectionChange, CollectionChangeAction.Add, shipDesign);
	}

	public void UpdateGameState(GameServerState_Turn_Main gameState) {
		foreach (Fleet fleet in this.fleets.Where(fleet => fleet.GetGameNode() != null && fleet.GetGameNode().RefillMovementPoints)) {
			foreach (Ship ship in fleet.ShipsIncludingHero) {
				ship.SetPropertyBaseValue(SimulationProperties.Ship.SpentMovement, 0f);
			}
			fleet.Refresh(false);
		}
	}

	/// <summary>The empire disbands its own fleets alone.</summary>
	public bool CanDisbandFleet(Fleet fleet, out FailureInfo failureInfo) {
		failureInfo = this.fleets.Contains(fleet) ? null : new FailureInfo(FailureFlags.FleetNotOwned);
		return failureInfo == null;
	}

	public bool Execute(OrderRenameFleet order) {
		if (!this.fleets.Contains(order.Fleet)) {
			return false;
		}
		order.Fleet.Name = order.NewName;
		return true;
	}

	public bool Execute(OrderDisbandShips order) {
		return this.RemoveShips(order.ShipGUIDs, false);
	}

	public bool Execute(OrderScrapShips order) {
		return this.RemoveShips(order.ShipGUIDs, order.RefundCosts);
	}

	/// <summary>
	/// A design that the empire may edit takes the module in its slot, if the slot can bind it, or
	/// loses its slot's module; the design's listeners are told that it changed.
	/// </summary>
	public bool Execute(OrderEditShipDesign order) {
		ModuleDefinition module = order.ModuleName != null ? Databases.GetDatabase<ModuleDefinition>().GetValue(order.ModuleName) : null;
		Slot slot = order.ShipDesign.Slots[order.SlotIndex];
		if (!this.shipDesigns.Contains(order.ShipDesign) || !order.ShipDesign.CanBeEditedBy(this.Empire) || (module != null && !slot.Definition.CanModuleBeBound(module, order.ShipDesign.SlotPrerequisitesContext))) {
			return false;
		}
		slot.BindModule(module);
		this.OnCollectionChange(this.ShipDesignsCollectionChange, CollectionChangeAction.Refresh, order.ShipDesign);
		return true;
	}

	/// <summary>The ships, if each is of the empire's fleets, take their designs' modules; the department's listeners are told.</summary>
	public bool Execute(OrderRetrofitShips order) {
		if (order.Ships.Any(ship => !this.fleets.Contains(ship.Fleet))) {
			return false;
		}
		order.Ships.ForEach(ship => ship.Retrofit());
		if (this.ShipsRetrofitted != null) {
			this.ShipsRetrofitted(this, EventArgs.Empty);
		}
		return true;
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

	/// <summary>The fleet is gone: destroyed, it leaves its node, and is no longer an entity of the game.</summary>
	public void RemoveFleet(Fleet fleet) {
		this.fleets.Remove(fleet);
		fleet.Dispose();
		fleet.StarSystemNode.Undock(fleet);
		Services.GetService<IGameEntityRepositoryService>().Unregister(fleet);
		this.OnCollectionChange(this.FleetsCollectionChange, CollectionChangeAction.Remove, fleet);
	}

	public void SerializeAttributes(IAttributesSerializer serializer, IVersionProvider versionProvider) {
	}

	/// <summary>
	/// The module in each slot of its designs (an empty name for none), as they were edited, its
	/// fleets, each with its own save, and the plans that it played against each empire. Read back,
	/// the designs take their modules again, and the fleets are the empire's fleets, in place of
	/// those that it held, which leave the game with their ships.
	/// </summary>
	public void SerializeElements(IElementsSerializer serializer, IVersionProvider versionProvider) {
		Dictionary<StaticString, string[]> designModules = serializer.SerializeElement("ShipDesignModules", this.shipDesigns.ToDictionary(shipDesign => shipDesign.Name, shipDesign => shipDesign.Slots.Select(slot => slot.ModuleDefinition != null ? (string)slot.ModuleDefinition.Name : string.Empty).ToArray()));
		List<Fleet> fleets = serializer.SerializeElement("Fleets", this.fleets);
		string[] playNames = serializer.SerializeElement("PlaySelectionNames", this.playSelections.Select(counter => (string)counter.PlayName).ToArray());
		int[] opposingEmpireIndexes = serializer.SerializeElement("PlaySelectionOpposingEmpires", this.playSelections.Select(counter => counter.OpposingEmpireIndex).ToArray());
		int[] counts = serializer.SerializeElement("PlaySelectionCounts", this.playSelections.Select(counter => counter.Count).ToArray());
		if (serializer.Mode == Serializer.SerializationMode.Read) {
			this.playSelections.Clear();
			this.playSelections.AddRange(playNames.Select((playName, index) => new PlaySelectionCounter(playName, opposingEmpireIndexes[index]) { Count = counts[index] }));
			foreach (ShipDesign shipDesign in this.shipDesigns.Where(candidate => designModules.ContainsKey(candidate.Name))) {
				for (int index = 0; index < shipDesign.Slots.Count; index++) {
					shipDesign.Slots[index].BindModule(designModules[shipDesign.Name][index] != string.Empty ? Databases.GetDatabase<ModuleDefinition>().GetValue(designModules[shipDesign.Name][index]) : null);
				}
			}
			foreach (Fleet fleet in this.fleets.ToArray()) {
				fleet.Ships.ForEach(ship => Services.GetService<IGameEntityRepositoryService>().Unregister(ship));
				this.RemoveFleet(fleet);
			}
			foreach (Fleet fleet in fleets) {
				fleet.Load(this.Empire);
				this.AddFleet(fleet);
			}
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

	/// <summary>
	/// The ships, if each is of a fleet that the empire may disband, leave their fleets and the game;
	/// refunded, each gives back the costs of its modules to the empire's stock.
	/// </summary>
	private bool RemoveShips(GameEntityGUID[] shipGUIDs, bool refundCosts) {
		IGameEntityRepositoryService repository = Services.GetService<IGameEntityRepositoryService>();
		Ship[] ships = shipGUIDs.Select(guid => {
			Ship ship;
			repository.TryGetValue(guid, out ship);
			return ship;
		}).ToArray();
		FailureInfo failureInfo;
		if (ships.Any(ship => ship == null || !this.CanDisbandFleet(ship.Fleet, out failureInfo))) {
			return false;
		}
		foreach (Ship ship in ships) {
			IEnumerable<ModuleDefinition> modules = refundCosts ? ship.Sections.SelectMany(section => section.Modules).Select(module => module.ModuleDefinition) : new ModuleDefinition[0];
			foreach (ICost cost in modules.Where(module => module.Costs != null).SelectMany(module => module.Costs)) {
				this.Empire.GetAgency<DepartmentOfTheTreasury>().TryTransferResources(this.Empire.SimulationObject, cost.ResourceName, cost.Value);
			}
			ship.Fleet.RemoveShip(ship);
			repository.Unregister(ship);
		}
		return true;
	}

	private void OnCollectionChange(CollectionChangeEventHandler handler, CollectionChangeAction action, object element) {
		if (handler != null) {
			handler(this, new CollectionChangeEventArgs(action, element));
		}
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
