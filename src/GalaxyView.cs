using UnityEngine;

/// <summary>
/// The galaxy's view, which the engine's scene holds. The renderer is not in this build: the view
/// keeps the planet destruction that it is asked to play, and the ship that destroys.
/// </summary>
public class GalaxyView : MonoBehaviour {
	public GalaxyPlanet DestroyedPlanet { get; private set; }

	public Ship DestroyingShip { get; private set; }

	/// <summary>The level that the view shows: as it is not drawn, it stays at the galaxy's overview.</summary>
	public object GalaxyViewLevelCurrent { get; private set; } = new GalaxyViewLevel_GalaxyOverview();

	public void PlayPlanetDestruction(GalaxyPlanet galaxyPlanet, Ship ship) {
		this.DestroyedPlanet = galaxyPlanet;
		this.DestroyingShip = ship;
	}
}
