using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using Amplitude.Serialization;
using Amplitude.Unity.Framework;

/// <summary>
/// The department that runs an empire's entity actions: it starts them from their orders, updates
/// them in the turn's main state, ends the turn for them, and terminates them when they are over or
/// canceled (an order may cancel one), telling the contextual diplomacy and its listeners of each
/// action that starts or ends. As a turn ends, the turns before the empire's next free super
/// colonization count down. Its save holds the running actions that a saved game keeps.
/// </summary>
public class DepartmentOfLabour : Agency, ISerializable, IGameStateUpdatable<GameClientState_Turn_Main>, IGameStateUpdatable<GameClientState_Turn_Finished> {
	private readonly List<EntityAction> entityActions = new List<EntityAction>();

	public DepartmentOfLabour(Empire empire) : base(empire) {
		this.EntityActions = this.entityActions.AsReadOnly();
	}

	public event CollectionChangeEventHandler EntityActionsChanged;

	public ReadOnlyCollection<EntityAction> EntityActions { get; private set; }

	/// <summary>
	/// The server creates the action and initializes it, then hands it to the clients as its
	/// serialized data; the client's own action reads that data, loads and starts. An instant action
	/// ends at once.
	/// </summary>
	public bool Execute(OrderEntityAction order) {
		EntityAction serverAction = order.EntityActionDefinition.CreateEntityAction(Services.GetService<IGameEntityRepositoryService>().GenerateGUID(), order.Initiator, order.Context);
		if (serverAction == null || !serverAction.ServerInitialize()) {
			return false;
		}
		MemoryStream data = new MemoryStream();
		using (BinaryWriter writer = new BinaryWriter(data, System.Text.Encoding.UTF8, true)) {
			serverAction.Serialize(writer);
		}
		data.Position = 0L;
		EntityAction entityAction = order.EntityActionDefinition.CreateEntityAction(0UL, order.Initiator, order.Context);
		using (BinaryReader reader = new BinaryReader(data)) {
			entityAction.Deserialize(reader);
		}
		if (!entityAction.Load()) {
			entityAction.Release();
			return false;
		}
		this.entityActions.Add(entityAction);
		entityAction.Start();
		this.OnEntityActionsChanged(CollectionChangeAction.Add, entityAction);
		if (entityAction.Definition.IsInstant) {
			this.ClientTerminateAction(entityAction, false);
		}
		return true;
	}

	/// <summary>The running action that the order names ends; an action that no longer runs refuses the order.</summary>
	public bool Execute(OrderCancelEntityAction order) {
		EntityAction entityAction = this.entityActions.FirstOrDefault(candidate => candidate.EntityActionID == order.EntityActionID);
		if (entityAction == null) {
			return false;
		}
		this.ClientTerminateAction(entityAction, false);
		return true;
	}

	/// <summary>The running action of the type that the entity initiated, if any.</summary>
	public T GetEntityActionByEntityAndType<T>(object entity) where T : EntityAction {
		return this.entityActions.OfType<T>().FirstOrDefault(entityAction => entityAction.Initiator == entity);
	}

	public EmpireLocalAction GetEmpireLocalActionOnNode(GameNode gameNode) {
		return this.entityActions.OfType<EmpireLocalAction>().FirstOrDefault(entityAction => entityAction.GameNode == gameNode);
	}

	public void ClientCancelActions(Predicate<EntityAction> match) {
		foreach (EntityAction entityAction in this.entityActions.FindAll(match)) {
			this.ClientTerminateAction(entityAction, false);
		}
	}

	/// <summary>A fleet of the empire that an enemy guard intercepted stops the actions that it initiated.</summary>
	public void OnFleetIntercepted(Fleet fleet) {
		this.ClientCancelActions(entityAction => entityAction.Initiator == fleet);
	}

	/// <summary>Ends a running action: it takes back what it did, then is released.</summary>
	public void ClientTerminateAction(EntityAction entityAction, bool silent) {
		if (!this.entityActions.Remove(entityAction)) {
			return;
		}
		entityAction.Terminate();
		if (!silent) {
			this.OnEntityActionsChanged(CollectionChangeAction.Remove, entityAction);
		}
		entityAction.Release();
	}

	public void UpdateGameState(GameClientState_Turn_Main gameState) {
		foreach (EntityAction entityAction in this.entityActions.ToArray()) {
			entityAction.Update();
		}
	}

	/// <summary>The running actions end their turn; those that wait for it get the signal that ends them.</summary>
	public void UpdateGameState(GameClientState_Turn_Finished gameState) {
		float turnsBeforeNextFreeSuperColonization = this.Empire.GetPropertyBaseValue(SimulationProperties.Empire.TurnsBeforeNextFreeSuperColonization);
		if (turnsBeforeNextFreeSuperColonization > 0f) {
			this.Empire.SetPropertyBaseValue(SimulationProperties.Empire.TurnsBeforeNextFreeSuperColonization, turnsBeforeNextFreeSuperColonization - 1f);
			this.Empire.Refresh(false);
		}
		foreach (EntityAction entityAction in this.entityActions.ToArray()) {
			if (entityAction.State == EntityActionState.Main) {
				entityAction.ClientEndTurn();
			} else if (entityAction.State == EntityActionState.WaitingForTerminationSignal) {
				this.ClientTerminateAction(entityAction, false);
			}
		}
	}

	public void SerializeAttributes(IAttributesSerializer serializer, IVersionProvider versionProvider) {
	}

	/// <summary>Read back, each action loads, and one that ran starts again, as it was.</summary>
	public void SerializeElements(IElementsSerializer serializer, IVersionProvider versionProvider) {
		List<EntityAction> entityActions = serializer.SerializeElement("EntityActions", this.entityActions.Where(entityAction => !entityAction.SkipSerialization).ToList());
		if (serializer.Mode == Serializer.SerializationMode.Read) {
			foreach (EntityAction entityAction in entityActions) {
				if (!entityAction.Load()) {
					entityAction.Release();
					continue;
				}
				this.entityActions.Add(entityAction);
				if (entityAction.State == EntityActionState.Main) {
					entityAction.Start();
				}
			}
		}
	}

	private void OnEntityActionsChanged(CollectionChangeAction action, EntityAction entityAction) {
		Services.GetService<IContextualDiplomacyService>().NotifyEntityActionChange(entityAction);
		if (this.EntityActionsChanged != null) {
			this.EntityActionsChanged(this, new CollectionChangeEventArgs(action, entityAction));
		}
	}
}
