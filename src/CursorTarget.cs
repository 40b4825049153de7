using UnityEngine;

/// <summary>
/// What the cursor can select in the galaxy view.
/// </summary>
public class CursorTarget : MonoBehaviour {
}
