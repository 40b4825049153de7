using Amplitude.Serialization;
using Amplitude.Unity.Framework;

/// <summary>
/// The context of an entity action on an entity of the game, kept by its id.
/// </summary>
public class EntityActionContext_IGameEntity : EntityActionContext {
	public EntityActionContext_IGameEntity(IGameEntity gameEntity) {
		this.GUID = gameEntity.GUID;
	}

	protected EntityActionContext_IGameEntity() {
	}

	public GameEntityGUID GUID { get; private set; }

	public IGameEntity IGameEntity {
		get {
			IGameEntity gameEntity;
			Services.GetService<IGameEntityRepositoryService>().TryGetValue(this.GUID, out gameEntity);
			return gameEntity;
		}
	}

	public override void SerializeAttributes(IAttributesSerializer serializer, IVersionProvider versionProvider) {
		base.SerializeAttributes(serializer, versionProvider);
		this.GUID = (GameEntityGUID)serializer.SerializeAttribute<ulong>("GUID", this.GUID);
	}

	public override string ToString() {
		return string.Format("{0}", this.IGameEntity);
	}
}
