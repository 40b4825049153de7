using Amplitude.Serialization;

/// <summary>
/// The context of an empire's action on a game node that a fleet initiated: the node, the fleet
/// action's definition that decides which fleets take part, and whether they are privateers. A
/// context saved before the privateering flag was is outdated until the action loads.
/// </summary>
[SerializationVersion(1)]
public class EntityActionContext_InitiatedAction : EntityActionContext_IGameEntity {
	public EntityActionContext_InitiatedAction(GameNode gameNode, InitiateEmpireActionFleetActionDefinition initiateActionDefinition, bool isPrivateering) : base(gameNode) {
		this.InitiateActionDefinition = initiateActionDefinition;
		this.IsPrivateering = isPrivateering;
	}

	protected EntityActionContext_InitiatedAction() {
	}

	public GameNode GameNode {
		get { return this.IGameEntity as GameNode; }
	}

	public InitiateEmpireActionFleetActionDefinition InitiateActionDefinition { get; private set; }

	public bool IsPrivateering { get; set; }

	public bool IsOutdated { get; set; }

	public override void SerializeAttributes(IAttributesSerializer serializer, IVersionProvider versionProvider) {
		base.SerializeAttributes(serializer, versionProvider);
		string definitionName = serializer.SerializeAttribute<string>("InitiateActionDefinition", this.InitiateActionDefinition != null ? this.InitiateActionDefinition.Name : null);
		this.InitiateActionDefinition = EntityActionDefinition.GetEntityActionDefinition(definitionName) as InitiateEmpireActionFleetActionDefinition;
		if (versionProvider.GetVersionNumber() >= 1u) {
			this.IsPrivateering = serializer.SerializeAttribute<bool>("IsPrivateering", this.IsPrivateering);
		} else {
			this.IsOutdated = true;
		}
	}
}
