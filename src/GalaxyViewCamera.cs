using UnityEngine;

/// <summary>
/// The camera of the galaxy view, which the engine's scene holds, and which the player moves.
/// </summary>
[RequireComponent(typeof(Camera))]
public class GalaxyViewCamera : MonoBehaviour {
	public Transform CameraTransform {
		get { return this.transform; }
	}
}
