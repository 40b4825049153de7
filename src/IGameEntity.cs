/// <summary>
/// An entity of the game, known to the game entity repository by its id.
/// </summary>
public interface IGameEntity {
	GameEntityGUID GUID { get; }
}
