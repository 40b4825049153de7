using UnityEngine;

/// <summary>
/// The base of a fleet's action toggles: the player's switch starts the action.
/// </summary>
public abstract class FleetActionToggle : FleetActionControl {
	protected virtual void OnSwitchCb(GameObject obj = null) {
		this.StartEntityAction();
	}
}
