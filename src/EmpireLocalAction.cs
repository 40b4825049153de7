/*
 * Ties an empire action to one game node and applies the definition's fleet alterations to that
 * empire's qualifying fleets docked there. Load repairs an outdated context, subscribes to docking
 * changes and to each own fleet's refresh, and alters the current contenders. Arrivals, departures
 * and refreshes then add or remove alterations as fleets start or stop qualifying. The action
 * cancels itself once no non-empty qualifying fleet remains, checked at client end turn, on
 * departure and on refresh. Release undoes every subscription and alteration made since Load.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using Amplitude;
using Amplitude.Extensions;
using Amplitude.Serialization;
using Amplitude.Unity.Event;
using Amplitude.Unity.Framework;
using Amplitude.Unity.Gui;
using Amplitude.Unity.Gui.Reports;
using Amplitude.Unity.Localization;
using Amplitude.Unity.Runtime;
using Amplitude.Unity.Session;
using Amplitude.Unity.Simulation;

public abstract class EmpireLocalAction : EmpireAction, ISerializable
{
	public EmpireLocalAction(ulong entityActionID, EmpireLocalActionDefinition definition, Empire initiator, EntityActionContext_InitiatedAction context) : base(entityActionID, definition, initiator, context)
	{
	}

	protected EmpireLocalAction()
	{
	}

	public override bool SkipSerialization
	{
		get
		{
			return false;
		}
	}

	public override void SerializeAttributes(IAttributesSerializer serializer, IVersionProvider versionProvider)
	{
		base.SerializeAttributes(serializer, versionProvider);
	}

	public override void SerializeElements(IElementsSerializer serializer, IVersionProvider versionProvider)
	{
		base.SerializeElements(serializer, versionProvider);
	}

	/// <summary>
	/// Set by subclasses; Load asserts it is non-null, while Fleets and Release tolerate null.
	/// </summary>
	public GameNode GameNode { get; protected set; }

	public StarSystemNode StarSystemNode
	{
		get
		{
			return this.GameNode as StarSystemNode;
		}
	}

	public EmpireLocalActionDefinition EmpireLocalActionDefinition
	{
		get
		{
			return base.Definition as EmpireLocalActionDefinition;
		}
	}

	public EntityActionContext_InitiatedAction Context_InitiatedAction
	{
		get
		{
			return base.Context as EntityActionContext_InitiatedAction;
		}
	}

	/// <summary>
	/// Lazily yields docked fleets that are not destroyed, match the context's privateering mode,
	/// belong to this empire and pass the initiating definition's contender check; it is
	/// re-evaluated on each enumeration.
	/// </summary>
	public IEnumerable<Fleet> Fleets
	{
		get
		{
			if (this.GameNode == null)
			{
				yield break;
			}
			ReadOnlyCollection<Fleet> fleets = this.GameNode.DockedEntities;
			for (int i = 0; i < fleets.Count; i++)
			{
				if (!fleets[i].Destroyed)
				{
					if (fleets[i].IsPrivateering == this.Context_InitiatedAction.IsPrivateering)
					{
						if (fleets[i].Empire == this.Empire)
						{
							if (this.Context_InitiatedAction.InitiateActionDefinition.CheckContender(fleets[i]))
							{
								yield return fleets[i];
							}
						}
					}
				}
			}
			yield break;
		}
	}

	/// <summary>
	/// True when at least one fleet from Fleets is neither destroyed nor empty; false when GameNode
	/// is null or no fleet qualifies.
	/// </summary>
	protected bool HasValidFleets
	{
		get
		{
			foreach (Fleet fleet in this.Fleets)
			{
				if (!fleet.Destroyed && !fleet.IsEmpty)
				{
					return true;
				}
			}
			return false;
		}
	}

	public override void ClientEndTurn()
	{
		base.ClientEndTurn();
		// The action cancels at the end of the turn once no qualifying non-empty fleet is left.
		if (!this.HasValidFleets)
		{
			base.CancelAction(false);
			return;
		}
	}

	public override bool Load()
	{
		if (!base.Load())
		{
			return false;
		}
		// For an outdated context, the privateering mode is copied from the first docked fleet of
		// this empire and the context is marked current; with no such fleet, it stays outdated.
		if (this.Context_InitiatedAction.IsOutdated)
		{
			for (int i = 0; i < this.GameNode.DockedEntities.Count; i++)
			{
				Fleet fleet = this.GameNode.DockedEntities[i];
				if (fleet.EmpireIndex == this.Empire.Index)
				{
					this.Context_InitiatedAction.IsOutdated = false;
					this.Context_InitiatedAction.IsPrivateering = fleet.IsPrivateering;
					break;
				}
			}
		}
		Game.AssertNotNull(this.GameNode);
		// These handlers are removed again in Release; the colonization handler exists only when
		// the node is a star system node.
		this.GameNode.OnDockedEntitiesCollectionChanged += new CollectionChangeEventHandler(this.GameNode_OnDockedEntitiesCollectionChanged);
		if (this.StarSystemNode != null)
		{
			this.StarSystemNode.OnColonizationChanged += new StarSystemNode.ColonizationChangedEventHandler(this.StarSystemNode_OnColonizationChanged);
		}
		foreach (Fleet fleet in this.Fleets)
		{
			this.ApplyAlterationsOnFleet(fleet);
		}
		// Every own docked fleet is watched for refreshes, not only contenders, so a fleet that
		// later qualifies can be altered in Fleet_Refreshed.
		ReadOnlyCollection<Fleet> dockedEntities = this.GameNode.DockedEntities;
		for (int j = 0; j < dockedEntities.Count; j++)
		{
			if (dockedEntities[j].Empire == this.Empire)
			{
				this.fleets.Add(dockedEntities[j]);
				dockedEntities[j].Refreshed += new SimulationObjectWrapper.PropertiesRefreshedEventHandler(this.Fleet_Refreshed);
			}
		}
		return true;
	}

	public override void Release()
	{
		if (this.GameNode != null)
		{
			this.GameNode.OnDockedEntitiesCollectionChanged -= new CollectionChangeEventHandler(this.GameNode_OnDockedEntitiesCollectionChanged);
		}
		if (this.StarSystemNode != null)
		{
			this.StarSystemNode.OnColonizationChanged -= new StarSystemNode.ColonizationChangedEventHandler(this.StarSystemNode_OnColonizationChanged);
		}
		// The loop runs backwards because RemoveAlterationsFromFleet removes the fleet from
		// alteredFleets while the loop runs.
		for (int i = this.alteredFleets.Count - 1; i >= 0; i--)
		{
			Fleet fleet = this.alteredFleets[i];
			this.RemoveAlterationsFromFleet(fleet);
		}
		this.alteredFleets.Clear();
		for (int j = 0; j < this.fleets.Count; j++)
		{
			this.fleets[j].Refreshed -= new SimulationObjectWrapper.PropertiesRefreshedEventHandler(this.Fleet_Refreshed);
		}
		this.fleets.Clear();
		base.Release();
	}

	/// <summary>
	/// Holds the GUID of the fleet that Fleet_Refreshed is handling. Applying or removing
	/// alterations refreshes that fleet again, and this guard stops the nested call; it is reset to
	/// Zero afterwards.
	/// </summary>
	private GameEntityGUID refreshedFleetGUID;
	/// <summary>
	/// Holds the fleets that currently carry this action's alterations.
	/// </summary>
	private List<Fleet> alteredFleets = new List<Fleet>();
	/// <summary>
	/// Holds own fleets whose Refreshed event is subscribed; it can include fleets that are not
	/// contenders.
	/// </summary>
	private List<Fleet> fleets = new List<Fleet>();

	protected virtual void StarSystemNode_OnColonizationChanged(object sender)
	{
	}

	/// <summary>
	/// Fleets of other empires are ignored. A contender not yet altered receives the alterations,
	/// and every own fleet gets a refresh subscription, so a later change can still qualify it.
	/// </summary>
	protected virtual void OnFleetArrived(Fleet fleet)
	{
		if (fleet.Empire != this.Empire)
		{
			return;
		}
		if (fleet.IsPrivateering == this.Context_InitiatedAction.IsPrivateering && !this.alteredFleets.Contains(fleet) && this.Context_InitiatedAction.InitiateActionDefinition.CheckContender(fleet))
		{
			this.ApplyAlterationsOnFleet(fleet);
		}
		this.fleets.Add(fleet);
		fleet.Refreshed += new SimulationObjectWrapper.PropertiesRefreshedEventHandler(this.Fleet_Refreshed);
	}

	protected virtual void OnFleetLeft(Fleet fleet)
	{
		// The fleet is unsubscribed only if it was tracked, and its alterations are removed if
		// present; losing it can leave no valid fleet and cancel the action.
		if (this.fleets.Remove(fleet))
		{
			fleet.Refreshed -= new SimulationObjectWrapper.PropertiesRefreshedEventHandler(this.Fleet_Refreshed);
		}
		if (this.alteredFleets.Contains(fleet))
		{
			this.RemoveAlterationsFromFleet(fleet);
		}
		if (!this.HasValidFleets)
		{
			base.CancelAction(false);
		}
	}

	private void ApplyAlterationsOnFleet(Fleet fleet)
	{
		// The fleet is recorded first, so Release and OnFleetLeft can remove its alterations
		// later.
		this.alteredFleets.Add(fleet);
		for (int i = 0; i < this.EmpireLocalActionDefinition.FleetEntityAlterations.Length; i++)
		{
			EntityAlterationListDefinition entityAlterationListDefinition = this.EmpireLocalActionDefinition.FleetEntityAlterations[i];
			Game.AssertNotNull(entityAlterationListDefinition);
			if (entityAlterationListDefinition.AlterationDefinitions != null && entityAlterationListDefinition.AlterationDefinitions.Length > 0)
			{
				for (int j = 0; j < entityAlterationListDefinition.AlterationDefinitions.Length; j++)
				{
					EntityAlterationDefinition entityAlterationDefinition = entityAlterationListDefinition.AlterationDefinitions[j];
					Game.AssertNotNull(entityAlterationDefinition);
					// The second argument is true only for the last definition in each list.
					entityAlterationDefinition.ApplyAlteration(fleet, j == entityAlterationListDefinition.AlterationDefinitions.Length - 1);
				}
			}
		}
		fleet.Refresh(false);
	}

	private void RemoveAlterationsFromFleet(Fleet fleet)
	{
		// A destroyed fleet is not touched, but it is still dropped from alteredFleets.
		if (!fleet.Destroyed)
		{
			for (int i = 0; i < this.EmpireLocalActionDefinition.FleetEntityAlterations.Length; i++)
			{
				EntityAlterationListDefinition entityAlterationListDefinition = this.EmpireLocalActionDefinition.FleetEntityAlterations[i];
				Game.AssertNotNull(entityAlterationListDefinition);
				if (entityAlterationListDefinition.AlterationDefinitions != null && entityAlterationListDefinition.AlterationDefinitions.Length > 0)
				{
					for (int j = 0; j < entityAlterationListDefinition.AlterationDefinitions.Length; j++)
					{
						EntityAlterationDefinition entityAlterationDefinition = entityAlterationListDefinition.AlterationDefinitions[j];
						Game.AssertNotNull(entityAlterationDefinition);
						entityAlterationDefinition.RemoveAlteration(fleet, false);
					}
				}
			}
			fleet.Refresh(false);
		}
		this.alteredFleets.Remove(fleet);
	}

	private void GameNode_OnDockedEntitiesCollectionChanged(object sender, CollectionChangeEventArgs e)
	{
		// Docking changes that arrive while no context is set are ignored.
		if (this.Context == null)
		{
			return;
		}
		Fleet fleet = e.Element as Fleet;
		Game.AssertNotNull(fleet);
		// A fleet in orbit and not destroyed counts as an arrival; any other change, including
		// destruction, counts as a departure.
		if (fleet.Position.IsInOrbit && !fleet.Destroyed)
		{
			this.OnFleetArrived(fleet);
		}
		else
		{
			this.OnFleetLeft(fleet);
		}
	}

	private void Fleet_Refreshed(object sender)
	{
		// Refreshes are handled only while the action is in its main state.
		if (this.State != EntityActionState.Main)
		{
			return;
		}
		Fleet fleet = sender as Fleet;
		Game.AssertNotNull(fleet);
		if (fleet.GUID == this.refreshedFleetGUID)
		{
			return;
		}
		this.refreshedFleetGUID = fleet.GUID;
		// A fleet that now matches the privateering mode and passes the contender check receives
		// alterations. An altered fleet that no longer matches loses them, and the action cancels
		// if no valid fleet remains.
		if (!this.alteredFleets.Contains(fleet))
		{
			if (this.Context_InitiatedAction.IsPrivateering == fleet.IsPrivateering && this.Context_InitiatedAction.InitiateActionDefinition.CheckContender(fleet))
			{
				this.ApplyAlterationsOnFleet(fleet);
			}
		}
		else if (this.Context_InitiatedAction.IsPrivateering != fleet.IsPrivateering || !this.Context_InitiatedAction.InitiateActionDefinition.CheckContender(fleet))
		{
			this.RemoveAlterationsFromFleet(fleet);
			if (!this.HasValidFleets)
			{
				base.CancelAction(false);
			}
		}
		this.refreshedFleetGUID = GameEntityGUID.Zero;
	}
}
