using UnityEngine;

/// <summary>
/// An encounter in the galaxy's 3D view, which plays its battle again for a player to watch. The
/// renderer is not in this build: nothing is drawn, and the encounter has been watched.
/// </summary>
public class GalaxyEncounter : MonoBehaviour {
	public void StartPostExecutionWatch(int empireIndex, Encounter encounter) {
		encounter.HasBeenWatched = true;
	}
}
