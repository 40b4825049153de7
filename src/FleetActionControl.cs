using System.Collections.Generic;
using System.Linq;
using Amplitude;
using Amplitude.Unity.Game;
using Amplitude.Unity.Gui;
using UnityEngine;

/// <summary>
/// The base of a fleet's action controls: the control of one fleet action definition, for a fleet
/// of the player's empire. A toggle shows whether the action runs; the item is enabled when the
/// fleet can execute the action, and its tooltip tells the failures why it cannot, and the turns
/// that a super colonization waits. Starting the action posts its order.
/// </summary>
public abstract class FleetActionControl : GuiBehaviour {
	[SerializeField]
	protected FleetActionItem fleetActionItem;
	protected List<FailureInfo> failureInfos = new List<FailureInfo>();

	public EntityActionDefinition EntityActionDefinition { get; private set; }

	public GuiEntityAction GuiEntityAction { get; private set; }

	public Fleet Fleet { get; private set; }

	public Empire PlayerEmpire { get; private set; }

	public virtual void Load(StaticString actionDefinitionName) {
		this.EntityActionDefinition = EntityActionDefinition.GetEntityActionDefinition(actionDefinitionName);
		SuperColonizeFleetActionDefinition superColonizeFleetActionDefinition = this.EntityActionDefinition as SuperColonizeFleetActionDefinition;
		this.GuiEntityAction = superColonizeFleetActionDefinition != null ? new GuiSuperColonizeFleetAction(superColonizeFleetActionDefinition) : new GuiEntityAction(this.EntityActionDefinition, GuiEntityAction.ActionCategory.CategoryFleetAction, null);
		this.fleetActionItem.TitleLabel.Text = this.GuiEntityAction.Title;
		this.fleetActionItem.Toggle.Visible = true;
		this.fleetActionItem.Toggle.OnSwitchObject = this.gameObject;
		this.fleetActionItem.Toggle.OnSwitchMethod = "OnSwitchCb";
		this.fleetActionItem.Button.Visible = false;
		this.fleetActionItem.Button.OnActivateObject = this.gameObject;
		this.fleetActionItem.Button.OnActivateMethod = "OnClickCb";
	}

	public virtual void Bind(IGameEntity entity, Empire playerEmpire) {
		this.Fleet = (Fleet)entity;
		this.PlayerEmpire = playerEmpire;
		this.fleetActionItem.ActionPointGroup.Visible = false;
		this.fleetActionItem.ExecutionStockGroup.Visible = true;
	}

	public void Refresh() {
		this.DoRefresh();
	}

	protected virtual void DoRefresh() {
		this.failureInfos.Clear();
		EntityActionContext context = this.BuildEntityActionContext(this.failureInfos);
		this.fleetActionItem.SetEnable(context != null && this.EntityActionDefinition.CanBeExecuted(this.Fleet, context, this.failureInfos));
		this.fleetActionItem.Toggle.State = this.GetEntityAction() != null;
		this.RefreshTooltip();
	}

	/// <summary>The action is about the node where the fleet is.</summary>
	protected virtual EntityActionContext BuildEntityActionContext(List<FailureInfo> failureInfos = null) {
		return this.EntityActionDefinition.BuildEntityActionContext(this.Fleet, this.Fleet.GetGameNode());
	}

	/// <summary>The action of the definition that the fleet runs, if any.</summary>
	protected virtual EntityAction GetEntityAction() {
		return this.PlayerEmpire.GetAgency<DepartmentOfLabour>().EntityActions.FirstOrDefault(entityAction => entityAction.Initiator == this.Fleet && entityAction.Definition == this.EntityActionDefinition);
	}

	protected virtual void StartEntityAction() {
		EntityActionContext context = this.BuildEntityActionContext();
		if (context != null && this.EntityActionDefinition.CanBeExecuted(this.Fleet, context)) {
			Ticket ticket;
			Gui.GetActivePlayerController().PostOrder(new OrderEntityAction(this.PlayerEmpire.Index, this.EntityActionDefinition, this.Fleet, context), out ticket, (sender, e) => this.Refresh());
		}
	}

	protected virtual void RefreshTooltip() {
		GuiSuperColonizeFleetAction guiSuperColonizeFleetAction = this.GuiEntityAction as GuiSuperColonizeFleetAction;
		if (guiSuperColonizeFleetAction != null) {
			guiSuperColonizeFleetAction.RefreshFromFleet(this.Fleet);
		}
		IDurationProvider durationProvider = this.GuiEntityAction as IDurationProvider;
		this.AgeTransform.AgeTooltip.Content = Gui.FormatFailureInfos(this.GuiEntityAction.Description, this.failureInfos, Gui.Rounding.None);
		if (durationProvider != null && durationProvider.RemainingTurns > 0) {
			this.AgeTransform.AgeTooltip.Content += "\n" + Gui.Localize(durationProvider.RemainingTurnsLocalizationKey, durationProvider.RemainingTurns);
		}
	}
}
