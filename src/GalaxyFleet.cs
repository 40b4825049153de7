using UnityEngine;

/// <summary>
/// A fleet in the galaxy's 3D view, which the engine's scene holds, with what the cursor selects of it.
/// </summary>
public class GalaxyFleet : MonoBehaviour {
	public Fleet Fleet { get; set; }

	public CursorTarget CursorTarget { get; set; }
}
