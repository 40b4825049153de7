using Amplitude.Unity.Game;
using UnityEngine;

/// <summary>
/// The base of a fleet's action toggles: the player's switch starts the action, or, while it runs,
/// ends it through its order.
/// </summary>
public abstract class FleetActionToggle : FleetActionControl {
	protected virtual void OnSwitchCb(GameObject obj = null) {
		EntityAction entityAction = this.GetEntityAction();
		if (entityAction == null) {
			this.StartEntityAction();
			return;
		}
		Ticket ticket;
		Gui.GetActivePlayerController().PostOrder(new OrderCancelEntityAction(this.PlayerEmpire.Index, entityAction.EntityActionID), out ticket, (sender, e) => this.Refresh());
	}
}
