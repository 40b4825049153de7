using UnityEngine;

/// <summary>
/// The component of a planet's object in the galaxy view.
/// </summary>
public class GalaxyPlanet : MonoBehaviour {
}
