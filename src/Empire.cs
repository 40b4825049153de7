using System.Collections.Generic;
using System.Linq;
using Amplitude;
using Amplitude.Unity.Simulation;

/// <summary>
/// An empire of the game: its index in the game's empire array, its name, the simulation object
/// that holds its properties, and its agencies.
/// </summary>
public class Empire {
	private readonly List<Agency> agencies = new List<Agency>();

	public Empire(int index, StaticString name) {
		this.Index = index;
		this.Name = name;
		this.SimulationObject = new SimulationObject(name);
	}

	public int Index { get; private set; }

	public StaticString Name { get; private set; }

	public string LocalizedName {
		get { return (string)this.Name; }
	}

	public SimulationObject SimulationObject { get; private set; }

	public T GetAgency<T>() where T : Agency {
		return this.agencies.OfType<T>().FirstOrDefault();
	}

	protected void AddAgency(Agency agency) {
		this.agencies.Add(agency);
	}
}
