/// <summary>
/// The positions of the galaxy's nodes: the distance between two, and the node at a position.
/// </summary>
public interface IPositioningService {
	float GetDistance(GameNode from, GameNode to);

	GameNode GetGameNode(NodePosition nodePosition);
}
