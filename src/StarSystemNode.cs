using System.Collections.Generic;
using Amplitude;

/// <summary>
/// A star system of the galaxy, with its planets.
/// It is a node of the galaxy, and tells when an empire takes or loses it.
/// </summary>
public class StarSystemNode : GameNode {
	public StarSystemNode(StaticString name, Planet[] planets) {
		this.Name = name;
		this.Planets = planets;
		foreach (Planet planet in planets) {
			planet.StarSystemNode = this;
		}
	}

	public delegate void ColonizationChangedEventHandler(object sender);

	public event ColonizationChangedEventHandler OnColonizationChanged;

	public StaticString Name { get; private set; }

	public IList<Planet> Planets { get; private set; }

	/// <summary>The kind of the star, by the name of its GUI element.</summary>
	public StaticString Type { get; set; }

	public void NotifyColonizationChanged() {
		if (this.OnColonizationChanged != null) {
			this.OnColonizationChanged(this);
		}
	}

	public override string ToString() {
		return this.Name;
	}
}
