using System.Collections.Generic;
using Amplitude;

/// <summary>
/// A star system of the galaxy, with its planets.
/// </summary>
public class StarSystemNode : GameNode {
	public StarSystemNode(StaticString name, Planet[] planets) {
		this.Name = name;
		this.Planets = planets;
	}

	public StaticString Name { get; private set; }

	public IList<Planet> Planets { get; private set; }

	public override string ToString() {
		return (string)this.Name;
	}
}
