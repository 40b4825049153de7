using UnityEngine;

/// <summary>
/// The views of the game (the galaxy, a battle...), and the one that shows.
/// </summary>
public interface IViewService {
	MonoBehaviour CurrentView { get; }
}
