using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Amplitude;
using Amplitude.Unity.Framework;
using Amplitude.Unity.Simulation;
using UnityEngine;

/// <summary>
/// The definition of an entity action, from the entity action datatable: its costs, whether the
/// action ends as soon as it has started, the senate party that it pleases (its political impact), the context that it builds from what the action is
/// about, and whether an initiator can execute it. The action's class is named after the
/// definition's, without "Definition".
/// </summary>
public abstract class EntityActionDefinition : DatatableElement {
	[XmlAttribute]
	public bool IsInstant { get; set; }

	[XmlElement("Cost")]
	public EntityActionCost[] Costs { get; set; }

	[XmlAttribute]
	public string PoliticalParty { get; set; }

	[XmlAttribute]
	public float PoliticalImpact { get; set; }

	public static EntityActionDefinition GetEntityActionDefinition(StaticString name) {
		IDatabase<EntityActionDefinition> database = Databases.GetDatabase<EntityActionDefinition>();
		return database != null ? database.GetValue(name) : null;
	}

	/// <summary>The context of an action toward a direction, on a planet or on another entity; else null.</summary>
	public virtual EntityActionContext BuildEntityActionContext(IEntityActionInitiator initiator, params object[] parameters) {
		object target = parameters.Length > 0 ? parameters[0] : null;
		if (target is Vector3) {
			return new EntityActionContext_Vector((Vector3)target);
		}
		if (target is Planet) {
			return new EntityActionContext_Planet((Planet)target);
		}
		IGameEntity gameEntity = target as IGameEntity;
		return gameEntity != null ? new EntityActionContext_IGameEntity(gameEntity) : null;
	}

	/// <summary>
	/// The initiator can execute the action when it can pay its costs from the stock of the cost
	/// context, or of its empire when there is none; each reason why it cannot joins the failures.
	/// </summary>
	public virtual bool CanBeExecuted(IEntityActionInitiator initiator, EntityActionContext context, List<FailureInfo> failureInfos = null, ICostResolutionContext costContext = null) {
		SimulationObject stock = costContext != null ? costContext.StockLocationSimulationObject : Game.GetGame().Empires[initiator.EmpireIndex].SimulationObject;
		if (this.Costs != null && this.Costs.Any(cost => stock.GetPropertyValue(cost.ResourceName) < cost.Value)) {
			FailureInfo.Add(FailureFlags.NotEnoughResources, failureInfos);
			return false;
		}
		return true;
	}

	/// <summary>
	/// The first context, built on a fleet of another empire docked at the fleet's node, in which the
	/// fleet can execute the action; else null, each reason why it cannot joining the failures.
	/// </summary>
	public EntityActionContext GetAvailableContext(Fleet fleet, List<FailureInfo> failureInfos) {
		foreach (Fleet target in fleet.StarSystemNode.DockedEntities.Where(candidate => candidate.Empire != fleet.Empire)) {
			EntityActionContext context = this.BuildEntityActionContext(fleet, target);
			if (this.CanBeExecuted(fleet, context, failureInfos)) {
				return context;
			}
		}
		return null;
	}

	/// <summary>A new action of this definition, or null when the game has no class for it.</summary>
	public EntityAction CreateEntityAction(ulong entityActionID, IEntityActionInitiator initiator, EntityActionContext context) {
		string name = this.GetType().Name;
		Type type = typeof(EntityAction).Assembly.GetType(name.Substring(0, name.Length - "Definition".Length));
		return type != null ? (EntityAction)Activator.CreateInstance(type, entityActionID, this, initiator, context) : null;
	}
}
