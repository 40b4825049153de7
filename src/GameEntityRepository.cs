using System.Collections.Generic;
using Amplitude.Serialization;

/// <summary>
/// Holds the game's entities by id, and hands out ids that no entity of the game had before.
/// </summary>
public class GameEntityRepository : ServiceGameAncillary<IGameEntityRepositoryService>, IGameEntityRepositoryService {
	private readonly Dictionary<GameEntityGUID, IGameEntity> entities = new Dictionary<GameEntityGUID, IGameEntity>();
	private ulong lastGUID;

	public GameEntityGUID GenerateGUID() {
		return new GameEntityGUID(++this.lastGUID);
	}

	public void Register(IGameEntity gameEntity) {
		this.entities[gameEntity.GUID] = gameEntity;
	}

	public void Unregister(IGameEntity gameEntity) {
		IGameEntity registered;
		if (this.entities.TryGetValue(gameEntity.GUID, out registered) && registered == gameEntity) {
			this.entities.Remove(gameEntity.GUID);
		}
	}

	public bool TryGetValue(GameEntityGUID guid, out IGameEntity gameEntity) {
		return this.entities.TryGetValue(guid, out gameEntity);
	}

	/// <summary>The entity of the id, when it is of the type.</summary>
	public bool TryGetValue<T>(GameEntityGUID guid, out T gameEntity) where T : class, IGameEntity {
		IGameEntity registered;
		gameEntity = this.entities.TryGetValue(guid, out registered) ? registered as T : null;
		return gameEntity != null;
	}

	/// <summary>The last id is saved, so that the ids handed out after a load are new.</summary>
	public override void SerializeElements(IElementsSerializer serializer, IVersionProvider versionProvider) {
		base.SerializeElements(serializer, versionProvider);
		this.lastGUID = serializer.SerializeElement("LastGUID", this.lastGUID);
	}

	protected override void Releasing() {
		this.entities.Clear();
		base.Releasing();
	}
}
