using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

/// <summary>
/// Holds every colonized star system of the game, as the empires colonize and lose them, and tells
/// of each change, as does the system's node.
/// </summary>
public class ColonizedStarSystemRepository : ServiceGameAncillary<IColonizedStarSystemRepositoryService>, IColonizedStarSystemRepositoryService {
	private readonly List<ColonizedStarSystem> colonizedStarSystems = new List<ColonizedStarSystem>();

	public event CollectionChangeEventHandler OnColonizedStarSystemCollectionChanged;

	public event EventHandler<StarSystemStateChangedEventArgs> OnColonizedStarSystemStateChanged;

	public IEnumerable<ColonizedStarSystem> GetValues() {
		return this.colonizedStarSystems.AsReadOnly();
	}

	/// <summary>The colonized star systems of the node.</summary>
	public IEnumerable<ColonizedStarSystem> GetValues(NodePosition nodePosition) {
		return this.colonizedStarSystems.Where(colonizedStarSystem => colonizedStarSystem.Node.NodePosition == nodePosition).ToArray();
	}

	/// <summary>The colonized star systems of the other nodes of the node's constellation: its neighbours and those close to it.</summary>
	public IEnumerable<ColonizedStarSystem> GetNeighboursAndCloseSystems(StarSystemNode node) {
		return this.colonizedStarSystems.Where(colonizedStarSystem => colonizedStarSystem.Node != node && colonizedStarSystem.Node.Constellation == node.Constellation).ToArray();
	}

	public void Register(ColonizedStarSystem colonizedStarSystem) {
		this.colonizedStarSystems.Add(colonizedStarSystem);
		colonizedStarSystem.OnStarSystemStateChanged += this.ColonizedStarSystem_OnStarSystemStateChanged;
		this.OnCollectionChanged(CollectionChangeAction.Add, colonizedStarSystem);
	}

	public void Unregister(ColonizedStarSystem colonizedStarSystem) {
		if (this.colonizedStarSystems.Remove(colonizedStarSystem)) {
			colonizedStarSystem.OnStarSystemStateChanged -= this.ColonizedStarSystem_OnStarSystemStateChanged;
			this.OnCollectionChanged(CollectionChangeAction.Remove, colonizedStarSystem);
		}
	}

	protected override void Releasing() {
		this.colonizedStarSystems.Clear();
		base.Releasing();
	}

	private void ColonizedStarSystem_OnStarSystemStateChanged(object sender, StarSystemStateChangedEventArgs e) {
		if (this.OnColonizedStarSystemStateChanged != null) {
			this.OnColonizedStarSystemStateChanged(this, e);
		}
	}

	private void OnCollectionChanged(CollectionChangeAction action, ColonizedStarSystem colonizedStarSystem) {
		if (this.OnColonizedStarSystemCollectionChanged != null) {
			this.OnColonizedStarSystemCollectionChanged(this, new CollectionChangeEventArgs(action, colonizedStarSystem));
		}
		colonizedStarSystem.Node.NotifyColonizationChanged();
	}
}
