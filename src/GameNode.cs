using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using Amplitude.Unity.Simulation;
using UnityEngine;

/// <summary>
/// A node of the galaxy: its place in the galaxy's graph and in space, the fleets docked at it, and
/// the guard that an empire holds there with them (the guarding empire, as it is and as it shows
/// itself, and the fleets' blockade power). The trading routes through it tell it when their
/// income changes.
/// </summary>
public abstract class GameNode : SimulationObjectWrapper, IGameEntity {
	private readonly List<Fleet> dockedEntities = new List<Fleet>();

	protected GameNode() {
		this.DockedEntities = this.dockedEntities.AsReadOnly();
		this.GuardingEmpireIndex = -1;
		this.GuardingDisplayedEmpireIndex = -1;
		this.RefillMovementPoints = true;
		this.Visibility = new GameNodeVisibility(this);
	}

	public event CollectionChangeEventHandler OnDockedEntitiesCollectionChanged;

	public event EventHandler TradingRoutesIncomeRefreshed;

	public GameEntityGUID GUID { get; internal set; }

	public Constellation Constellation { get; internal set; }

	public NodePosition NodePosition { get; internal set; }

	public Vector3 GalaxyPosition { get; internal set; }

	public string LocalizedName {
		get { return this.ToString(); }
	}

	public ReadOnlyCollection<Fleet> DockedEntities { get; private set; }

	public GameNodeVisibility Visibility { get; private set; }

	/// <summary>Whether the fleets docked at the node get back their spent movement, as each turn begins and as a guard ends.</summary>
	public bool RefillMovementPoints { get; set; }

	public int GuardingEmpireIndex { get; set; }

	public int GuardingDisplayedEmpireIndex { get; set; }

	public float GuardingEmpireFleetBlockadePower { get; set; }

	/// <summary>The space roots that an empire has grown at the node, if any.</summary>
	public SpaceRoots Roots { get; set; }

	public bool IsBeingUnrooted { get; set; }

	public void NotifyTradingRoutesIncomeRefreshed() {
		if (this.TradingRoutesIncomeRefreshed != null) {
			this.TradingRoutesIncomeRefreshed(this, EventArgs.Empty);
		}
	}

	internal void Dock(Fleet fleet) {
		this.dockedEntities.Add(fleet);
		this.OnDockedEntitiesChanged(CollectionChangeAction.Add, fleet);
	}

	internal void Undock(Fleet fleet) {
		if (this.dockedEntities.Remove(fleet)) {
			this.OnDockedEntitiesChanged(CollectionChangeAction.Remove, fleet);
		}
	}

	private void OnDockedEntitiesChanged(CollectionChangeAction action, Fleet fleet) {
		if (this.OnDockedEntitiesCollectionChanged != null) {
			this.OnDockedEntitiesCollectionChanged(this, new CollectionChangeEventArgs(action, fleet));
		}
	}
}
