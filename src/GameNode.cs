using UnityEngine;

/// <summary>
/// A place of the galaxy, in its constellation, at its position.
/// </summary>
public abstract class GameNode {
	public Constellation Constellation { get; internal set; }

	public Vector3 GalaxyPosition { get; set; }
}
