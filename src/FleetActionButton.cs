/*
 * Fleet action shown as a clickable button instead of a toggle. It shows the action point group
 * and hides the execution stock group, and a click starts the entity action directly.
 */
using UnityEngine;

public abstract class FleetActionButton : FleetActionControl
{
	public override void Load(Amplitude.StaticString actionDefinitionName)
	{
		base.Load(actionDefinitionName);
		this.fleetActionItem.Toggle.Visible = false;
		this.fleetActionItem.Button.Visible = true;
	}

	public override void Bind(IGameEntity entity, Empire playerEmpire)
	{
		base.Bind(entity, playerEmpire);
		this.fleetActionItem.ActionPointGroup.Visible = true;
		this.fleetActionItem.ExecutionStockGroup.Visible = false;
	}

	protected virtual void OnClickCb(GameObject obj = null)
	{
		this.StartEntityAction();
	}
}
