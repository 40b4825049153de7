using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Amplitude;
using Amplitude.Serialization;
using Amplitude.Unity.Framework;
using Amplitude.Unity.Simulation;
using UnityEngine;

/// <summary>
/// A fleet of an empire, at a star system.
/// Its ships are its children in the simulation, which give it its powers; it is docked at a node,
/// whence it leaves for another, and it initiates fleet actions. A guard of another empire may
/// intercept it. A fleet that loses its last ship is gone. Its save holds its name, its star
/// system, whether it was intercepted, and its ships.
/// </summary>
public class Fleet : Garrison, IEntityActionInitiator {
	private readonly List<Ship> ships = new List<Ship>();
	private GameNode gameNode;
	private float tradingRouteBlockadePower;

	public Fleet(StaticString name, Empire empire, StarSystemNode starSystemNode) {
		this.Name = name;
		this.Empire = empire;
		this.StarSystemNode = starSystemNode;
		this.Ships = this.ships;
		this.DisplayedEmpire = empire;
		this.DockAt(starSystemNode);
	}

	protected Fleet() {
		this.Ships = this.ships;
	}

	public event EventHandler TradingRouteBlockadePowerChanged;

	public event EventHandler CompositionChanged;

	public StaticString Name { get; internal set; }

	public Empire Empire { get; private set; }

	public StarSystemNode StarSystemNode { get; private set; }

	public GameEntityGUID GUID { get; internal set; }

	public int EmpireIndex {
		get { return this.Empire.Index; }
	}

	/// <summary>The empire that the fleet shows itself as, to others.</summary>
	public Empire DisplayedEmpire { get; set; }

	public bool IsPrivateering { get; set; }

	public bool HasBeenIntercepted { get; set; }

	public bool Destroyed { get; private set; }

	public List<Ship> Ships { get; private set; }

	public int ShipsCount {
		get { return this.ships.Count; }
	}

	/// <summary>No hero leads a fleet in this game: they are its ships.</summary>
	public IEnumerable<Ship> ShipsIncludingHero {
		get { return this.ships; }
	}

	public string LocalizedName {
		get { return this.Name; }
	}

	/// <summary>Whether the fleet is left to automation, which the player's screens leave out.</summary>
	public bool IsAutomated { get; set; }

	/// <summary>No hero leads a fleet in this game (see ShipsIncludingHero).</summary>
	public Hero AssignedHero {
		get { return null; }
	}

	public bool IsEmpty {
		get { return this.ships.Count == 0; }
	}

	public FleetPosition Position {
		get { return new FleetPosition(this.gameNode != null, this.StarSystemNode.NodePosition); }
	}

	/// <summary>The node where the fleet is docked; none while it is in space.</summary>
	public GameNode GetGameNode() {
		return this.gameNode;
	}

	/// <summary>The position of the node where the fleet is docked, or one that no node has while it is in space.</summary>
	public NodePosition NodePosition {
		get { return this.gameNode != null ? this.gameNode.NodePosition : new NodePosition(-1); }
	}

	public Vector3 GalaxyPosition {
		get { return this.StarSystemNode.GalaxyPosition; }
	}

	public void AddShip(Ship ship) {
		this.ships.Add(ship);
		ship.Fleet = this;
		this.AddChild(ship);
		this.Refresh(false);
		if (this.CompositionChanged != null) {
			this.CompositionChanged(this, EventArgs.Empty);
		}
	}

	public void RemoveShip(Ship ship) {
		this.ships.Remove(ship);
		this.RemoveChild(ship);
		this.Refresh(false);
		if (this.CompositionChanged != null) {
			this.CompositionChanged(this, EventArgs.Empty);
		}
		if (this.IsEmpty) {
			this.Empire.GetAgency<DepartmentOfDefense>().RemoveFleet(this);
		}
	}

	/// <summary>
	/// The fleet leaves the node where it is docked, into space, then docks at the given node; each
	/// node tells of the fleet that leaves or comes.
	/// </summary>
	public void DockAt(StarSystemNode starSystemNode) {
		GameNode previousGameNode = this.gameNode;
		this.gameNode = null;
		if (previousGameNode != null) {
			previousGameNode.Undock(this);
		}
		this.gameNode = starSystemNode;
		this.StarSystemNode = starSystemNode;
		starSystemNode.Dock(this);
	}

	public override void SerializeAttributes(IAttributesSerializer serializer, IVersionProvider versionProvider) {
		base.SerializeAttributes(serializer, versionProvider);
		this.Name = serializer.SerializeAttribute("Name", this.Name);
		this.GUID = (GameEntityGUID)serializer.SerializeAttribute("GUID", (ulong)this.GUID);
		this.HasBeenIntercepted = serializer.SerializeAttribute("HasBeenIntercepted", this.HasBeenIntercepted);
		int nodeIndex = serializer.SerializeAttribute("Node", this.StarSystemNode != null ? this.StarSystemNode.NodePosition.NodeIndex : -1);
		this.StarSystemNode = (StarSystemNode)Services.GetService<IPositioningService>().GetGameNode(new NodePosition(nodeIndex));
	}

	/// <summary>
	/// Its ships, each with its own save; not its own simulation, whose descriptors the actions that
	/// alter it give it again as they load.
	/// </summary>
	public override void SerializeElements(IElementsSerializer serializer, IVersionProvider versionProvider) {
		List<Ship> ships = serializer.SerializeElement("Ships", this.ships);
		if (serializer.Mode == Serializer.SerializationMode.Read) {
			this.ships.AddRange(ships);
		}
	}

	/// <summary>
	/// A fleet read from a save is its empire's, docked at its star system; it and its ships, loaded,
	/// are entities of the game again.
	/// </summary>
	public void Load(Empire empire) {
		this.Empire = empire;
		this.DisplayedEmpire = empire;
		this.DockAt(this.StarSystemNode);
		IGameEntityRepositoryService repository = Services.GetService<IGameEntityRepositoryService>();
		repository.Register(this);
		foreach (Ship ship in this.ships) {
			ship.Fleet = this;
			this.AddChild(ship);
			ship.Load();
			repository.Register(ship);
		}
		this.Refresh(false);
	}

	/// <summary>A fleet that a battle destroyed, read back with the battle: its empire's, docked nowhere, and destroyed.</summary>
	public void LoadDestroyed(Empire empire) {
		this.Empire = empire;
		this.DisplayedEmpire = empire;
		this.Dispose();
	}

	public override string ToString() {
		return this.Name;
	}

	/// <summary>The fleet tells when its trading route blockade power changes.</summary>
	protected override void OnRefreshed() {
		float power = this.GetPropertyValue(SimulationProperties.Fleet.TradingRouteBlockadePower);
		if (power != this.tradingRouteBlockadePower) {
			this.tradingRouteBlockadePower = power;
			if (this.TradingRouteBlockadePowerChanged != null) {
				this.TradingRouteBlockadePowerChanged(this, EventArgs.Empty);
			}
		}
	}

	protected override void Dispose(bool disposing) {
		this.Destroyed = true;
		base.Dispose(disposing);
	}
}
