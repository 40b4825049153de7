/// <summary>
/// The game's entities by id, and the ids for new ones.
/// </summary>
public interface IGameEntityRepositoryService : IRepositoryService<IGameEntity> {
	GameEntityGUID GenerateGUID();

	bool TryGetValue(GameEntityGUID guid, out IGameEntity gameEntity);

	bool TryGetValue<T>(GameEntityGUID guid, out T gameEntity) where T : class, IGameEntity;
}
