using UnityEngine;

/// <summary>
/// What the player's cursor may select in the galaxy's 3D view, which the engine's scene holds.
/// </summary>
public class CursorTarget : MonoBehaviour {
}
