using System.Collections.Generic;
using System.Linq;
using Amplitude;
using Amplitude.Unity.Simulation;
using UnityEngine;

/// <summary>
/// An empire of the game: its index in the game's empire array, its name, colour and faction, and
/// its agencies. Its simulation object holds its properties; its colonies and populations are its
/// children there.
/// </summary>
public class Empire : SimulationObjectWrapper, IGameEntity, IEntityActionInitiator {
	private readonly List<Agency> agencies = new List<Agency>();

	public Empire(int index, StaticString name) : base(name) {
		this.Index = index;
		this.Name = name;
	}

	public int Index { get; private set; }

	public StaticString Name { get; private set; }

	public Faction Faction { get; set; }

	/// <summary>The colour in which the GUI shows the empire.</summary>
	public UnityEngine.Color Color { get; set; }

	public GameEntityGUID GUID { get; internal set; }

	/// <summary>The controllers that post the empire's orders: its player's, and the server's.</summary>
	public EmpirePlayerControllers PlayerControllers { get; internal set; }

	int IEntityActionInitiator.EmpireIndex {
		get { return this.Index; }
	}

	public string LocalizedName {
		get { return this.Name; }
	}

	public IEnumerable<Agency> Agencies {
		get { return this.agencies; }
	}

	public T GetAgency<T>() where T : Agency {
		return this.agencies.OfType<T>().FirstOrDefault();
	}

	public override string ToString() {
		return this.Name;
	}

	protected void AddAgency(Agency agency) {
		this.agencies.Add(agency);
	}
}
