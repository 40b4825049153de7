/// <summary>
/// The roots that an empire has grown at a star system of the galaxy, which its department of the
/// interior holds.
/// </summary>
public class SpaceRoots : IGameEntity {
	public SpaceRoots(GameEntityGUID guid, Empire empire, StarSystemNode node) {
		this.GUID = guid;
		this.Empire = empire;
		this.Node = node;
	}

	public GameEntityGUID GUID { get; private set; }

	public Empire Empire { get; private set; }

	public StarSystemNode Node { get; private set; }
}
