/// <summary>
/// The context of an entity action on a node of the galaxy.
/// </summary>
public class EntityActionContext_GameNode : EntityActionContext_IGameEntity {
	public EntityActionContext_GameNode(GameNode gameNode) : base(gameNode) {
	}

	protected EntityActionContext_GameNode() {
	}
}
